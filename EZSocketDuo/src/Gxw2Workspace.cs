/*
 * Holds a workspace location as a root folder plus a workspace name. GetPath joins the two, and
 * IsValid checks both parts before they are used as a path. IsValid rejects a null, empty or
 * whitespace root, a root or name containing invalid path characters, a joined path that is not
 * rooted, and a joined path of MaxWorkspacePath (192) characters or more.
 */
#region using
using System;
using System.IO;
#endregion

namespace EZSocketDuo
{
	
	// Class
	public class Gxw2Workspace
	{
		// Properties
		public string RootPath { get; set; }
		public string WorkspaceName  { get; set; }

		// example : c:/sample/template
		public virtual string GetPath()
		{
			return Path.Combine(RootPath, WorkspaceName);
		}

		#region 驗証資料合法性
		public int MaxWorkspacePath = 192;

		internal virtual bool IsValid(bool is1FileStyle = false)
		{
			bool valid = true;

			#region RootPath
			{
				char[] invalidPathChars = Path.GetInvalidPathChars();
				string rootPath = RootPath;

				valid = String.IsNullOrWhiteSpace(rootPath) == false;
				if (valid)
				{
					valid = rootPath.IndexOfAny(invalidPathChars) == -1;
					if (valid)
					{
						#region WorkspaceName
						{
							string workspaceName = WorkspaceName;
							if (is1FileStyle)
							{
								// In one-file style the name must be exactly the empty string, so
								// null or any text fails, and the joined path is then RootPath
								// alone.
								if (workspaceName == null || workspaceName.CompareTo("") != 0)
								{
									return false;
								}
							}
							else
							{
								valid = String.IsNullOrWhiteSpace(workspaceName) == false;
								if (valid == false)
								{
									return false;
								}

								valid = workspaceName.IndexOfAny(invalidPathChars) == -1;
							}
							if (valid)
							{
								string tmp = Path.Combine(RootPath, WorkspaceName);
								{
									// 路徑須為絕對路徑
									valid = Path.IsPathRooted(tmp);
									if (valid)
									{
										// 路徑長度未超過上限
										valid = tmp.Length < MaxWorkspacePath;
									}
								}
							}
						}
						#endregion
					}
				}
			}
			#endregion

			return valid;
		}
		#endregion
	}
}
