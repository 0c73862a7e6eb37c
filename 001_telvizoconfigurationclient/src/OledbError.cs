namespace telvizo.configuration.client
{
	using System;
	using ADODB;
	using System.Text;
	using System.Windows.Forms;
		

	/// <summary>
	/// Summary description for OleDBError.
	/// </summary>
	public class OleDBError
	{
		/// <summary>
		/// Takes the Connection object errors and converts it to a String
		/// to be used by the console application.
		/// </summary>
		/// <param name="cnn">An ADODB Connection object that contains your errors.</param>
		public static string GetADOErrorMessageFromADOConnection(Connection cnn)
		{
            // A null connection yields an empty string instead of the "Connection-Error: " prefix.
            if (cnn != null)
            {
                StringBuilder sb = new StringBuilder();
                // Any failure while reading the errors is swallowed, so the result holds the
                // descriptions gathered before the failure.
                try
                {
                    Errors errors = cnn.Errors;


                    // ADO error items are indexed from zero up to Count - 1.
                    for (Int32 outercounter = 0; outercounter < errors.Count; outercounter++)
                    {
                        Error ADOError = errors.Item(outercounter);
                        sb.Append("Description: " + ADOError.Description);
                        sb.Append(Environment.NewLine);
                    }
                }
                catch (Exception)
                {
                }


                // With no errors the result is the bare prefix "Connection-Error: ".
                return "Connection-Error: " + sb.ToString();
            }
            else
                return "";
		}
	}
}
