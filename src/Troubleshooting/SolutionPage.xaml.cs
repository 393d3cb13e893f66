using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace HPLCGuide.Troubleshooting
{
	/// <summary>
	/// Holds the chosen symptom's solutions and the navigation trail text.
	/// </summary>
	public class SolutionPageViewModel
    {
        public IEnumerable<Solution> Solutions { get; set; }
        public string Breadcrumb { get; set; }
    }
}
