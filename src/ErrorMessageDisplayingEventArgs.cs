/*
 * Event data carrying one error message; the constructor stores it as given, including null, and
 * handlers may read or replace it.
 */
using System;
using System.Runtime.CompilerServices;

namespace Infragistics
{
	public class ErrorMessageDisplayingEventArgs: System.EventArgs
	{
		#region Members
		private string _errorMessage;
		#endregion

		#region Constructor

		public ErrorMessageDisplayingEventArgs(string errorMessage): 
			base()
		{
			ErrorMessage = errorMessage;
		}

		#endregion

		#region Properties

		[DontObfuscate]
		public string ErrorMessage
		{
			get { return this._errorMessage; }
			set { this._errorMessage = value; }
		}

		#endregion
	}
}
