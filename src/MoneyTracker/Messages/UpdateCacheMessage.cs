using GalaSoft.MvvmLight.Messaging;

namespace MoneyTracker.Messages
{
    /// <summary>
    /// Names the cache that was invalidated, for example "ExpenseCategoryList".
    /// </summary>
    public class UpdateCacheMessage : MessageBase
    {
        public string CacheName { get; set; }
    }
}
