using System.Windows;

// The default styles of ModernWindow, ModernDialog and ModernTab are in Themes/Generic.xaml.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
