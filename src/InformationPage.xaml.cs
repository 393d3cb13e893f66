/*
 * Serves as the code-behind for the legal statement page: the XAML supplies the content, and this
 * sets the navigation title.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace HPLCGuide
{
    public partial class InformationPage : ContentPage
    {
        public InformationPage()
        {
            InitializeComponent();

            Title = "Legal statement";
        }
    }
}
