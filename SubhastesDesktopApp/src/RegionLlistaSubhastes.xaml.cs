using System.Windows;
using System.Windows.Controls;

namespace SubhastesDesktopApp
{
    /// <summary>
    /// Lógica de interacción para RegionLlistaSubhastes.xaml
    /// </summary>
    public partial class RegionLlistaSubhastes : UserControl
    {
        public RegionLlistaSubhastes()
        {
            InitializeComponent();
            // Refreshing is tied to visibility, so the timer only runs while this view is showing.
            this.IsVisibleChanged += RegionLlistaSubhastes_IsVisibleChanged;

        }

        public MainWindowController Controller
        {
            get
            {
                return (MainWindowController)this.DataContext;
            }
        }

        private void RegionLlistaSubhastes_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (IsVisible)
            {
                //Al fer visible la vista, fem un refresc de dades i iniciem el timer 
                //que es dispararà cada 5 segons per refrescar aquestes dades
                Controller.LlistaSubhastes.GetSubhastes();
                Controller.LlistaSubhastes.IniciarRefrescSubhastes();
            }
            else
            {
                //En cas que no ens trobem en aquesta vista, aturarem la tasca de refresc de dades.
                Controller.LlistaSubhastes.AturarRefrescSubhastes();
            }
        }

        private void btnParticiparSubhasta_Click(object sender, RoutedEventArgs e)
        {
            
            // Each Participar button gets its auction as DataContext from the item template.
            SubhastesService.Entities.Subhasta subhasta = (SubhastesService.Entities.Subhasta)((Button)sender).DataContext;

            SubhastesService.ResultPeticioParticipar r = Controller.LlistaSubhastes.Participar(subhasta);

            // On success the controller has already switched views; only errors need to be shown
            // here.
            if (r.CodiError != 0)
            {
                //Error en participar a la subhasta.
                MessageBox.Show(r.MissatgeError);
            }
        }
    }
}
