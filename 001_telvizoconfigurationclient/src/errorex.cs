using System;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace telvizo.configuration.client
{
    /// <summary>
    /// Keeps a set of errorex events assumed to be printed together.
    /// </summary>
    public class errorexcontainer
    {
        /// <summary>
        /// Stores the priority of all the events.
        /// </summary>
        public List<errorex> alErrors;

        /// <summary>
        /// Returns the highest errorlevel within the list
        /// </summary>
        public ClientSeverity HighestSeverity
        {
            get
            {
                // A null or empty list reports information, the lowest severity.
                if (null!=alErrors &&
                    alErrors.Count > 0)
                {
                    // Errors are looked for first in a full pass, so one error anywhere outranks
                    // every warning, even ones earlier in the list.
                    foreach (errorex enumErr in alErrors)
                    {
                        if (enumErr.eSeverity == ClientSeverity.error)
                        {
                            return ClientSeverity.error;
                        }
                    }

                    foreach (errorex enumErr in alErrors)
                        if (enumErr.eSeverity == ClientSeverity.warning)
                        {
                            return ClientSeverity.warning;
                        }
                }

                // Reached when no entry is an error or a warning.
                return ClientSeverity.information;
            }
        }

        /// <summary>
        /// Constructor. Creates a new errorex container instance.
        /// </summary>
        public errorexcontainer()
        {
            alErrors = new List<errorex>();
        }
    }

    /// <summary>
    /// Members the errorex class exposes: message, longer description and severity.
    /// </summary>
    interface _errorex
	{
		string Message { get; }
		string Description { get; set; }
		ClientSeverity eSeverity { get; set; }
	}

    /// <summary>
    /// Exception carrying a severity and a longer description beside the message, so it can be
    /// thrown or collected in an errorexcontainer.
    /// </summary>
    public class errorex : Exception
	{
		private ClientSeverity	severity;
		private string			description; // Longer description of error
		
		/// <summary>
		/// Message: Error message that appears as the Top-Level Description.
		/// </summary>
		public override string Message
		{
			get { return base.Message; }
		}
		
		/// <summary>
		/// Description: Longer error description that appears in the brackets
		/// in the HandleException message box.
		/// </summary>
		public string Description
		{
			get { return description; }
			set { description = value; }
		}

		/// <summary>
		/// eSeverity: error degree.
		/// </summary>
		public ClientSeverity eSeverity 
		{
			get { return severity; }
			set { severity = value; }
		}
        
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">The message. Will be displayed top level.</param>
        /// <param name="description">Longer description.</param>
        /// <param name="eSeverity">Severity.</param>
        public errorex(string message, string description, ClientSeverity eSeverity) :
            base(message)
        {
            // The description is stored as given and may be null.
            this.description = description;
            this.severity = eSeverity;
        }
	}
}
