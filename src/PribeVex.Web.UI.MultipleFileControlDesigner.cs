/*
 * Supplies the HTML shown for the uploader on the design surface, and falls back to a placeholder
 * that carries the error message when the base rendering throws.
 */
using System;
using System.Security.Cryptography;
using System.IO;
using Microsoft.Win32;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.ComponentModel.Design;
using System.Web.UI.WebControls;
using System.Web.UI.Design;

namespace PribeVex.Web.UI.WebControls
{
	public class MultipleFileControlDesigner:ControlDesigner
	{
		public override string GetDesignTimeHtml ()
		{
			string desTimeHTML = string.Empty;

			try
			{
				desTimeHTML=base.GetDesignTimeHtml();
			}
			catch (Exception e)
			{
				// Any exception from base rendering, including one raised by the control's own
				// rendering, becomes placeholder HTML instead of propagating.
				desTimeHTML = GetErrorDesignTimeHtml(e);
			}

			return desTimeHTML;
		}

		protected override string GetErrorDesignTimeHtml (Exception e)
		{
			return CreatePlaceHolderDesignTimeHtml("There was an error rendering the Multiple File Uploader control: " + e.Message);
		}

	}
}
