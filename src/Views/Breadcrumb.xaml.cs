/*
 * Serves as the code-behind for the Breadcrumb view; its XAML is compiled at build time and loaded
 * by InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace HPLCGuide.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Breadcrumb
    {
        public Breadcrumb()
        {
            InitializeComponent();
        }
    }
}
