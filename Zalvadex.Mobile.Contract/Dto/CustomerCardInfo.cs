/*
 * Customer card that extends ProfileInfo with an address array and a bonus balance. Neither
 * property has a JSON name, so Json.NET uses the property names as they are.
 */
using System;
using Newtonsoft.Json;

namespace Zalvadex.Mobile.Contract.Dto
{
    public class CustomerCardInfo : ProfileInfo
    {
        /// <summary>
        /// Адреса, профиля
        /// </summary>
        public AddressInfo[] Addresses { get; set; }
        /// <summary>
        /// балланс бонусного счета
        /// </summary>
        public decimal Balance { get; set; }
    }

    /// <summary>
    /// The update variant marks each property it declares with JsonIgnore, so Json.NET neither
    /// writes nor reads them. Addresses and Balance, inherited from CustomerCardInfo, still
    /// serialize.
    /// </summary>
    public class CustomerCardInfoUpdate : CustomerCardInfo
    {
        [JsonIgnore]
        public int Id { get; set; }

        [JsonIgnore]
        public string Guid { get; set; }

        [JsonIgnore]
        public string Avatar { get; set; }

        [JsonIgnore]
        public string UserName { get; set; }

        [JsonIgnore]
        public string Phone { get; set; }

        [JsonIgnore]
        public AddressInfo Address { get; set; }

        [JsonIgnore]
        public string Password { get; set; }

        [JsonIgnore]
        public string PasswordHash { get; set; }

        [JsonIgnore]
        public string PrivateKey { get; set; }
    }
}
