namespace Zalvadex.Mobile.Contract.Dto
{
    /// <summary>
    /// Метод оплаты по заказу исполнителю
    /// </summary>
    public enum PaymentMethod : byte
    {
        //Оплата без наличных
        Cashless = 1,
        //Оплата наличными
        Cash = 2
    }
}
