/*
 * Empty marker message; the expenses view model saves column widths when it arrives.
 */
using GalaSoft.MvvmLight.Messaging;

namespace MoneyTracker.Messages
{
    class MainWindowClosing : MessageBase
    {
    }
}
