using GalaSoft.MvvmLight.Messaging;

namespace MoneyTracker.Messages
{
    /// <summary>
    /// Sent once at start; Settings reads its values from the database on receipt.
    /// </summary>
    public class ApplicationStartMessage : MessageBase
    {
    }
}
