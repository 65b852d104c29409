// Stand-in for the security module that stores roles (a sign-in service): roles held in memory for
// the process, empty at start.
using System;
using System.Collections.Generic;
using System.Linq;
using GeneXus.Application;
using GeneXus.Utils;

namespace GeneXus.Programs.genexussecurity
{
	public class SdtGAMRepository
	{
		readonly IGxContext context;

		public SdtGAMRepository( IGxContext context )
		{
			this.context = context;
		}

		// The roles whose name holds the filter's, in the order they were created.
		public GXExternalCollection<SdtGAMRole> getroles( SdtGAMRoleFilter filter, out GXExternalCollection<SdtGAMError> errors )
		{
			errors = new GXExternalCollection<SdtGAMError>(context, "SdtGAMError", "");
			GXExternalCollection<SdtGAMRole> roles = new GXExternalCollection<SdtGAMRole>(context, "SdtGAMRole", "");
			lock ( SdtGAMRole.Stored )
			{
				foreach ( SdtGAMRole stored in SdtGAMRole.Stored.Where(r => r.gxTpr_Name.Contains(filter.gxTpr_Name ?? "", StringComparison.Ordinal)) )
					roles.Add(stored.CopyTo(new SdtGAMRole(context)), 0);
			}
			return roles;
		}

		public SdtGAMRole getrolebyguid( string guid, out GXExternalCollection<SdtGAMError> errors )
		{
			errors = new GXExternalCollection<SdtGAMError>(context, "SdtGAMError", "");
			SdtGAMRole role = new SdtGAMRole(context);
			lock ( SdtGAMRole.Stored )
			{
				SdtGAMRole stored = SdtGAMRole.Stored.FirstOrDefault(r => r.gxTpr_Guid == guid);
				if ( stored == null )
					errors.Add(new SdtGAMError(context) { gxTpr_Code = 2, gxTpr_Message = "Role " + guid + " not found" }, 0);
				else
					stored.CopyTo(role);
			}
			return role;
		}
	}

	public class SdtGAMRole
	{
		internal static readonly List<SdtGAMRole> Stored = new List<SdtGAMRole>();
		readonly IGxContext context;
		GXExternalCollection<SdtGAMError> errors;

		public SdtGAMRole( IGxContext context )
		{
			this.context = context;
			errors = new GXExternalCollection<SdtGAMError>(context, "SdtGAMError", "");
		}

		public long gxTpr_Id { get; set; }
		public string gxTpr_Guid { get; set; } = "";
		public string gxTpr_Name { get; set; } = "";
		public string gxTpr_Description { get; set; } = "";

		internal SdtGAMRole CopyTo( SdtGAMRole role )
		{
			role.gxTpr_Id = gxTpr_Id;
			role.gxTpr_Guid = gxTpr_Guid;
			role.gxTpr_Name = gxTpr_Name;
			role.gxTpr_Description = gxTpr_Description;
			return role;
		}

		public void load( long id )
		{
			lock ( Stored )
				Stored.FirstOrDefault(r => r.gxTpr_Id == id)?.CopyTo(this);
		}

		// A new role gets the next Id; a loaded one is updated.
		public void save( )
		{
			errors = new GXExternalCollection<SdtGAMError>(context, "SdtGAMError", "");
			lock ( Stored )
			{
				if ( string.IsNullOrEmpty(gxTpr_Name) )
					errors.Add(new SdtGAMError(context) { gxTpr_Code = 1, gxTpr_Message = "The role name is required" }, 0);
				else if ( Stored.Any(r => r.gxTpr_Name == gxTpr_Name && r.gxTpr_Id != gxTpr_Id) )
					errors.Add(new SdtGAMError(context) { gxTpr_Code = 177, gxTpr_Message = "Role " + gxTpr_Name + " already exists" }, 0);
				else if ( gxTpr_Id == 0 )
				{
					gxTpr_Id = Stored.Count == 0 ? 1 : Stored.Max(r => r.gxTpr_Id) + 1;
					if ( string.IsNullOrEmpty(gxTpr_Guid) )
						gxTpr_Guid = Guid.NewGuid().ToString();
					Stored.Add(CopyTo(new SdtGAMRole(context)));
				}
				else
					CopyTo(Stored.First(r => r.gxTpr_Id == gxTpr_Id));
			}
		}

		public bool fail( ) => errors.Count > 0;

		public GXExternalCollection<SdtGAMError> geterrors( ) => errors;
	}

	public class SdtGAMRoleFilter
	{
		public SdtGAMRoleFilter( IGxContext context )
		{
		}

		public string gxTpr_Name { get; set; } = "";
	}

	public class SdtGAMError
	{
		public SdtGAMError( IGxContext context )
		{
		}

		public int gxTpr_Code { get; set; }
		public string gxTpr_Message { get; set; } = "";
	}
}
