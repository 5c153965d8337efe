using System.Windows;

namespace SubhastesDesktopApp
{
    /// <summary>
    /// Finestra principal: mostra cada vista mentre el seu indicador del MainWindowController és cert.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            ApplicationData.Instance.MainController = new MainWindowController();
            this.DataContext = ApplicationData.Instance.MainController;
            InitializeComponent();
        }

        private void btnEnrere_Click(object sender, RoutedEventArgs e)
        {
            ApplicationData.Instance.MainController.GoToVistaAnterior();
        }
    }
}
