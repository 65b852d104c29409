// Stand-in for the maker's runtime library: the data layer types. No cursor of these programs touches a database.
using System;
using GeneXus.Application;

namespace GeneXus.Data
{
	public interface IGxDataStore
	{
	}
}

namespace GeneXus.Data.NTier
{
	public static class DataStoreUtil
	{
		public static void LoadDataStores( IGxContext context )
		{
		}
	}

	public interface IDataStoreProvider
	{
	}

	public class DataStoreProvider : IDataStoreProvider
	{
		public DataStoreProvider( IGxContext context, IDataStoreHelper helper, Object[][] parameters )
		{
		}
	}

	public interface IDataStoreHelper
	{
		void setParameters( int cursor, IFieldSetter setter, Object[] parms );
	}

	public abstract class DataStoreHelperBase
	{
		public abstract string getDataStoreName( );

		public void setParameters( int cursor, IFieldSetter setter, Object[] parms )
		{
		}
	}

	public interface ICursor
	{
	}

	public class CursorDef
	{
	}

	public interface IFieldGetter
	{
	}

	public interface IFieldSetter
	{
	}
}

// Namespaces the programs import that hold nothing they call.
namespace GeneXus.Data.ADO { }
namespace GeneXus.Data.NTier.ADO { }
namespace GeneXus.Cache { }
namespace GeneXus.Messages { }
namespace GeneXus.Metadata { }
namespace GeneXus.Process { }
namespace GeneXus.Resources { }
namespace GeneXus.Services { }
namespace GeneXus.Search { }
namespace GeneXus.Http.Client { }
namespace GeneXus.Http.Model { }
