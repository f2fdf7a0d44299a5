/*
 * Shows a page with two buttons: OK, the default control, hands this page's container to
 * BusinessLogic.FromCheckIfOutlookClosed, while CLOSE goes to the page's own close handler.
 */
using System;
using OPH3.Framework;

namespace OPH3.Pages
{
    public partial class CloseMailClientPage : Page
    {
        public CloseMailClientPage()
        {
            InitializeComponent();

            DefaultControl = AddButton("OK",
                delegate(object sender)
                {
                    BusinessLogic.FromCheckIfOutlookClosed(this.PageContainer);
                });
            this.AddButton("CLOSE",
                delegate(object sender)
                {
                    this.OnCloseClicked(sender, EventArgs.Empty);
                });
        }
    }
}
