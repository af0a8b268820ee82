/*
 * Holds connection settings as plain properties: server path, database name, username and
 * password. SQLServer reads these when it builds its connection string.
 */
namespace Mibemex.DataAccess
{
	public class DataAccess
	{
		private string str_Path;
		private string str_Database;
		private string str_Username;
		private string str_Password;

		  public DataAccess()
		  {}

		  public string Path
		  {
				get { return str_Path; }
				set { str_Path = value; } 
		  }

		  public string Database
		  {
				get { return str_Database; }
				set { str_Database = value; } 
		  }

		  public string Username
		  {
				get { return str_Username; }
				set { str_Username = value; } 
		  }

		  public string Password
		  {
				get { return str_Password; }
				set { str_Password = value; } 
		  }

	} //end class 
} //end namespace
