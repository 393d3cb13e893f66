// Stand-in for the phone: it sets Xamarin.Forms up, loads App, and plays the platform's part in
// the app's lifecycle, as a platform project and its renderers do on a phone.
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace HPLCGuide.ConsoleHost
{
    public class Phone
    {
        static readonly MainThread mainThread = new MainThread();

        public App App { get; private set; }

        public Screen Screen { get; } = new Screen();

        NavigationPage Navigation => (NavigationPage)App.MainPage;

        /// <summary>
        /// Sets the platform up, loads the app, starts it and shows its main page.
        /// </summary>
        public static Phone Start()
        {
            var phone = new Phone();
            mainThread.Invoke(() =>
            {
                Device.PlatformServices = new PlatformServices(mainThread);
                phone.App = new App();
                phone.Navigation.Pushed += phone.OnPushed;
                phone.Navigation.Popped += phone.OnPopped;
                phone.App.SendStart();
                phone.Navigation.SendAppearing();
            });
            mainThread.Idle += phone.Refresh;
            mainThread.Invoke(phone.Refresh);
            return phone;
        }

        void Refresh() => Screen.Refresh(Navigation.CurrentPage);

        // NavigationPage sends no Appearing or Disappearing on push and pop; a phone's renderer does.
        void OnPushed(object sender, NavigationEventArgs e)
        {
            var stack = Navigation.Navigation.NavigationStack;
            stack[stack.Count - 2].SendDisappearing();
            e.Page.SendAppearing();
        }

        void OnPopped(object sender, NavigationEventArgs e)
        {
            e.Page.SendDisappearing();
            Navigation.CurrentPage.SendAppearing();
        }

        /// <summary>
        /// Handles a typed line: a number taps that item, b goes back and q leaves. Returns false
        /// once the app has left.
        /// </summary>
        public bool Input(string line)
        {
            line = line.Trim();
            if (line == "q")
            {
                Leave();
                return false;
            }

            bool known = true;
            if (line == "b")
                mainThread.Invoke(() => Navigation.PopAsync());
            else
                mainThread.Invoke(() => known = int.TryParse(line, out int n) && Screen.Tap(n));

            if (!known)
                Console.WriteLine("Type the number of an item, b to go back or q to quit.");
            return true;
        }

        /// <summary>
        /// Leaves as a phone does: the shown page disappears, the app sleeps, and this returns once
        /// its properties are saved.
        /// </summary>
        public void Leave()
        {
            Task sleep = null;
            mainThread.Invoke(() =>
            {
                mainThread.Idle -= Refresh;
                Navigation.SendDisappearing();
                sleep = App.SendSleepAsync();
            });
            sleep.Wait();
        }
    }
}
