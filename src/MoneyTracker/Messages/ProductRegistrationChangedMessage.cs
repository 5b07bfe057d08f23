/*
 * Empty marker message for the messenger; it carries no data, only its type.
 */
using GalaSoft.MvvmLight.Messaging;

namespace MoneyTracker.Messages
{
    public class ProductRegistrationChangedMessage : MessageBase
    {
    }

}
