using System;
using System.Windows.Forms;

namespace FENNEVEL
{
    static class Program
    {
        /// <summary>
        /// Plays the movie file named by the first argument in a DirectFlashForm until the window
        /// closes.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            string sSwfFile = args.Length > 0 ? args[0] : "";
            FlashRoot root = new FlashRoot();
            root.Startup();

            DirectFlashForm form = new DirectFlashForm();
            bool opened = true;
            // The movie starts once the window is up, so that one that ends at once still finds a
            // running window to close.
            form.Shown += delegate
            {
                opened = form.RunFlash(sSwfFile);
                if (!opened)
                    form.Close();
            };
            Application.Run(form);
            root.Shutdown();

            if (!opened)
            {
                Console.Error.WriteLine("DirectFlashForm: cannot play the movie file '{0}'.", sSwfFile);
                return 1;
            }
            return 0;
        }
    }
}
