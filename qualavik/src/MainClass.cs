/*
 * Reads source, destination and an optional mode argument, runs the recursive copy, and prints any
 * exception's message instead of letting it escape.
 */
using System;
using ID3Provider;

namespace qualavik
{
	class MainClass
	{
		public MainClass ()
		{
		}
		
		static void Main (string[] args)
		{
			try
			{
				if (args.Length != 3 && args.Length != 2)
					throw new BadParams();
				
				string strSource = args[0];
				string strDestination = args[1];
				
				ID3 id3 = new ID3();
				
				Spinner spn = new Spinner("Copying files ");
				
				Boolean bTest = false;
				// Only the exact word test enables dry-run mode; any other third argument copies
				// normally.
				if (args.Length == 3)
					bTest = (args[2] == "test");
				
				FileHandle.MakeAll(strSource, strDestination, ref id3, ref spn, bTest);
				Console.Write("\n");
			}
			catch (Exception e)
			{
                Console.WriteLine("\nError: {0}", e.Message);
			}
		}
	}
}
