// Stand-in for the maker's runtime library: the procedure base classes the programs derive from.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using GeneXus.Application;

namespace GeneXus.Procedure
{
	public abstract class GXProcedure
	{
		protected IGxContext context;
		public bool IsMain;

		protected abstract void ExecutePrivate( );

		public virtual void initialize( )
		{
		}

		public virtual void cleanup( )
		{
		}

		protected void ExecuteImpl( )
		{
			ExecutePrivate();
		}

		protected void SubmitImpl( )
		{
			context = new GxContext();
			initialize();
			Task.Run(ExecutePrivate);
		}

		// No cursor of these programs is open and nothing ends the web host.
		protected void CloseCursors( )
		{
		}

		protected void ExitApp( )
		{
		}

		// AES-128-CBC with PKCS7 padding and a zero IV; the key is 32 hex digits.
		public string Encrypt64( string text, string key )
		{
			if ( string.IsNullOrEmpty(text) )
				return "";
			using Aes aes = NewAes(key);
			return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), new byte[16]));
		}

		public string Decrypt64( string text, string key )
		{
			if ( string.IsNullOrEmpty(text) )
				return "";
			try
			{
				using Aes aes = NewAes(key);
				return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(text), new byte[16]));
			}
			catch ( Exception )
			{
				return "";
			}
		}

		static Aes NewAes( string key )
		{
			Aes aes = Aes.Create();
			aes.Key = Convert.FromHexString(key);
			return aes;
		}
	}

	public abstract class GXWebProcedure : GXProcedure
	{
		Queue<string> pars;

		public abstract void webExecute( );

		protected string GetNextPar( )
		{
			if ( pars == null )
			{
				string query = context.HttpContext?.Request.QueryString.Value ?? "";
				pars = new Queue<string>(query.TrimStart('?').Split(',', StringSplitOptions.RemoveEmptyEntries));
			}
			return pars.Count > 0 ? Uri.UnescapeDataString(pars.Dequeue()) : "";
		}
	}
}
