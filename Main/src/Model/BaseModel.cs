namespace MarketingPlatform.Client.Model
{
    /// <summary>
    /// The platform's reply: Code 0 is success, any other code comes with Msg.
    /// </summary>
    public class BaseModel<T>
    {
        public int Code { get; set; }

        public string Msg { get; set; }

        public T Result { get; set; }

        public bool IsSuccess { get { return this.Code == 0; } }
    }
}
