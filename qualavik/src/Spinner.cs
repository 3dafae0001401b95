/*
 * Console progress indicator that cycles through four characters, rewriting the same line via
 * carriage return on each Spin call.
 */
using System;

namespace qualavik
{
	class Spinner
	{
		string strMessage;
		int iPhase;
		char[] achPhases = { '|', '/', '-', '\\' };
		
		public Spinner (string str)
		{
			this.strMessage = str;
		}
		
		public void Spin ()
		{
			if (iPhase == 3)
				iPhase = 0;
			else
				iPhase++;
			
			Console.Write("{0}{1}\r", this.strMessage, achPhases[iPhase]);
		}
	}
}
