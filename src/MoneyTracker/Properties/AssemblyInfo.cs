using System.Windows;

// Generic.xaml of this assembly holds the default style of its controls (SearchTextBox).
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
