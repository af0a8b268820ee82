/*
 * Collects the permission keys as string constants, one per grantable action. They cover creating,
 * editing and deleting each kind of record, archiving, sending and deleting visits, exporting and
 * merging offices, editing user office permissions, and viewing the audit log and visit history.
 * Their type matches the string parameter of iLoginUser.HasPermission.
 */
namespace UserPermissions
{
	public static class PermissionTypes
	{
		/// <summary>
		/// Each value is an opaque key, so names and values must stay paired. Because these are
		/// const, other assemblies compile the value into their own code and must be rebuilt after
		/// any change.
		/// </summary>
		public const string Access_Other_Users_Visits = "3c86c8e8b09f406fb47f54339e55e1a1";
		public const string Archive_Visits = "afbd43ae691c435f91c5c498fba10306";
		public const string Create_And_Edit_Offices = "cb218ab9caa94f77bfc4c8fa39d65c22";
		public const string Create_Edit_Attending_Providers = "fda07dd59f0b432ea668a067a8b88b98";
		public const string Create_Edit_Fee_Schedules = "e0b0a6cf45e042ec8f1ba0ff013d9a75";
		public const string Create_Edit_Modifiers = "edf0573fc1444cb688301b209be26cd4";
		public const string Create_Edit_Note_Macros = "6c574a6ee72d410ebe3845deead77805";
		public const string Create_Edit_Patients = "c586d1a3787c4fdc9cd342ed6534f67b";
		public const string Create_Edit_Payors = "4cd30dcad8b242d9858ffbfd3cd10810";
		public const string Create_Edit_Requesting_Providers = "f76b5fb293ef44ce9618f391a8332315";
		public const string Create_Edit_Residents = "1664b97f2c2248ca9046ba06f7f4dac3";
		public const string Create_Edit_Specialties = "aff7f8f7380e4500bcbf881fdd228e5d";
		public const string Create_Edit_Visits = "4b730b3e92cc498c8ba0c11b5426f253";
		public const string Delete_Attending_Providers = "da8f58348ea24335ad7a82c70ab6eec0";
		public const string Delete_Fee_Schedules = "187652afd6d147668f645c5a9b8efdc4";
		public const string Delete_Modifiers = "abd376c2de4942b2aaf598da181738f3";
		public const string Delete_Note_Macros = "a218088620c5419e9df36b343e73d814";
		public const string Delete_Patients = "7605351161f34e83be9af83ebc461b6f";
		public const string Delete_Payors = "81c760c40617476ba84700f4966abc17";
		public const string Delete_Requesting_Providers = "6902695ca5f24e72adae67cfb81b453e";
		public const string Delete_Residents = "c4304902790a490e8e9f6b55319172be";
		public const string Delete_Specialties = "5960d0f9b94f45959a18e9ff6492b083";
		public const string Delete_Visits = "5d8bf1f204e745d9ac230d76eed80cbe";
		public const string Edit_User_Office_Permissions = "cb6c4d56f6a04e1bac7c699fd7fb4b85";
		public const string Export_Offices = "ce895b4d19a24404a22fe4d62c25672c";
		public const string Merge_Offices = "bb3b3958328d4a90bf04aa9ac08c64d0";
		public const string Send_Visits = "8fe9ad52ae4d49ac884628d081e4903a";
		public const string View_Audit_Log = "dc5784bfec4a4c04a18bebe7da2fed3b";
		public const string View_Visit_History = "c0263cac6af245fc85c64544c9791ea4";
	}
}
