/*
 * Adds a project name to the workspace, and the project's path is the workspace path joined with
 * that name. Validation runs the base checks first, then requires a non-blank name with no invalid
 * path characters and a joined path no longer than MaxProjectPath.
 */
#region using
using System;
using System.IO;
#endregion

namespace EZSocketDuo
{
	
	// Class
	public class Gxw2Project : Gxw2Workspace
	{
		// Constructors

		// Properties
		public string ProjectName  { get; set; }

		public string GetPath()
		{
			return Path.Combine(base.GetPath(), this.ProjectName);
		}

		public int MaxProjectPath = 200;

		#region 驗証資料合法性
		internal override bool IsValid(bool is1FileStyle = false)
		{
			bool valid = true;

			valid = base.IsValid(is1FileStyle);
			if (valid)
			{
				string projectName = ProjectName;

				#region ProjectName
				{
					valid = String.IsNullOrWhiteSpace(projectName) == false;
					if (valid)
					{
						char[] invalidPathChars = Path.GetInvalidPathChars();
						valid = projectName.IndexOfAny(invalidPathChars) == -1;
					}
				}
				#endregion
				if (valid)
				{
					// 驗証路徑是否超過上限
					string path = GetPath();
					// With the default limit of 200, a joined path of 201 characters fails.
					valid = path.Length <= MaxProjectPath;
				}
			}
			return valid;
		}
		#endregion
	}
}
