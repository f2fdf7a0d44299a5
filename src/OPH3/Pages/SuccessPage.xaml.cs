using System.Diagnostics;
using System.IO;

using OPH3.Framework;
using OPH3.Helper;
using OPH3.Properties;

namespace OPH3.Pages
{
    /// <summary>
    /// This class implements the page for displaying success operation.
    /// </summary>
    public partial class SuccessPage : OPH3.Framework.Page    
    {
        /// <summary>
        /// This method implements the constructor for the success page.
        /// </summary>
        public SuccessPage()
        {
            InitializeComponent();

            AddButton("CLOSE", sender => PageContainer.Exit(true));
            DefaultControl = AddButton("OPENOL", sender =>
            {
                var path = OPH3.Helper.OphEnvironment.GetOutlookExecutable();
                // If the Outlook executable is not found, the wizard still exits but Outlook is
                // not started.
                if (File.Exists(path))
                {
                    // Quotes are backslash-escaped so the name stays one /profile argument, so My
                    // "Work" becomes My \"Work\"; a null name becomes empty.
                    var profileName = (BusinessLogic.ProfileName ?? string.Empty).Replace("\"", "\\\"");
                    Process.Start(path, string.Format("/profile \"{0}\"", profileName));
                }
                PageContainer.Exit(false);
            });
        }
    }
}
