/*
 * Generic reply envelope holding a typed result, a ResponseCode status and an error message. The
 * constructor creates an empty TResult, which the new() constraint allows, so Result starts
 * non-null. Every result type in these replies derives from the empty Result base.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Zalvadex.Mobile.Contract.Behavior;

namespace Zalvadex.Mobile.Contract.Response
{
    /// <summary>
    /// Базовый класс ответа сервера
    /// </summary>
    [DataContract]
    public class Response<TResult> : IResponce where TResult : IResult, new() 
    {
        public Response()
        {
            Result = new TResult(); 
        }

        [DataMember(Name = "result")]
        public TResult Result { get; set; }
        [DataMember(Name = "status")]
        public ResponseCode Code { get; set; }
        [DataMember(Name = "error")]
        public string ErrorMessage { get; set; }
    }

    [DataContract]
    public class Result : IResult
    {
       
    }
}
