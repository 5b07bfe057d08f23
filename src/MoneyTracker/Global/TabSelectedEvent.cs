using GalaSoft.MvvmLight.Messaging;

namespace MoneyTracker.Global
{
    /// <summary>
    /// Sent by the main window when a tab is selected; Name is the tab's name, for example "tbSettings".
    /// </summary>
    public class TabSelectedEvent : MessageBase
    {
        public string Name { get; set; }
    }
}
