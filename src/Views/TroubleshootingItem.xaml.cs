/*
 * A list cell whose layout comes from its compiled XAML, loaded by InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace HPLCGuide.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TroubleshootingItem : ViewCell
    {
        public TroubleshootingItem()
        {
            InitializeComponent();
        }
    }
}
