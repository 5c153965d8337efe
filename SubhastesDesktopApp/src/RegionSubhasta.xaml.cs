using System.Windows;
using System.Windows.Controls;

namespace SubhastesDesktopApp
{
    /// <summary>
    /// Vista d'una subhasta: les seves licitacions, licitar i el mode de licitació automàtica
    /// </summary>
    public partial class RegionSubhasta : UserControl
    {
        public RegionSubhasta()
        {
            InitializeComponent();
            // Refreshing is tied to visibility, so the timer only runs while this view is showing.
            this.IsVisibleChanged += RegionSubhasta_IsVisibleChanged;
        }

        public MainWindowController Controller
        {
            get
            {
                return (MainWindowController)this.DataContext;
            }
        }

        private void RegionSubhasta_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (IsVisible)
            {
                //Al fer visible la vista, habilitem el botó de licitar i iniciem el refresc de la subhasta.
                //El rellotge el deshabilitarà quan la subhasta hagi finalitzat.
                Controller.Subhasta.IsBotoLicitarEnabled = true;
                Controller.Subhasta.IniciarRefrescLicitacions();
            }
            else
            {
                Controller.Subhasta.AturarRefrescLicitacions();
            }
        }

        private void btnDecrementa_Click(object sender, RoutedEventArgs e)
        {
            Controller.Subhasta.DecrementaPreuLicitacio(1);
        }

        private void btnIncrementa_Click(object sender, RoutedEventArgs e)
        {
            Controller.Subhasta.IncrementaPreuLicitacio(1);
        }

        private void btnLicitar_Click(object sender, RoutedEventArgs e)
        {
            Controller.Subhasta.Licitar();
        }
    }
}
