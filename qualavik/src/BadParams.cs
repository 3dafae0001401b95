/*
 * Exception thrown for invalid command-line arguments, carrying the usage text.
 */
using System;

namespace qualavik
{
	class BadParams : Exception
	{
		public BadParams(){}
		
		public override string Message {
			get { return "Bad parameters.\nUsage:\n\txmdb.exe [source dir] [target dir] [test|]"; }
		}
	}
}
