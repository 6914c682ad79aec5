/*
 * Promocode types at three levels of detail. Promocode is the code attached to an order.
 * PromocodeInfo is a full record with status, validity dates, usage counts and target services and
 * customers. PromocodeShortInfo is a short list entry.
 */
using System;
using System.Collections.Generic;

namespace Zalvadex.Mobile.Contract.Dto
{
    public class Promocode
    { 
        public string Codeword { get; set; }

        public PromocodeType TypeId { get; set; }

        /// <summary>
        /// Read together with TypeId, which marks it as a Fixed or a Percent value, and null means
        /// no value is set.
        /// </summary>
        public decimal? Value { get; set; }
    }

    public enum PromocodeType : byte
    {
        Fixed = 0,
        Percent = 1
    }

    public class PromocodeInfo
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string Codeword { get; set; }

        public PromocodeStatus StatusKey { get; set; }

        public PromocodeType TypeId { get; set; }

        public bool IsUnitary { get; set; }

        public int? QuantityOfUsing { get; set; }

        public int QuantityOfUses { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public decimal? Value { get; set; }

        /// <summary>
        /// Epoch-style counterparts of StartDate and EndDate, and this class does not derive one
        /// form from the other.
        /// </summary>
        public long? StartDateJs { get; set; }

        public long? EndDateJs { get; set; }

        public IList<int> ServiceIds { get; set; }

        public IList<int> CustomersIds { get; set; }
    }

    public class PromocodeShortInfo
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Holds a raw byte rather than the PromocodeStatus enum that PromocodeInfo uses.
        /// </summary>
        public byte StatusKey { get; set; }
    }
}
