using System.Windows;

// Gli stili predefiniti dei controlli stanno in Themes/Generic.xaml di questo assembly
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
