using GalaSoft.MvvmLight.Messaging;

namespace MoneyTracker.Messages
{
    /// <summary>
    /// Sent once at exit; Settings persists every value on receipt.
    /// </summary>
    public class ApplicationExitMessage : MessageBase
    {
    }
}
