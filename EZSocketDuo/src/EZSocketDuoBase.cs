/*
 * Base API object. The constructor sets up the logger and its return-code table,
 * GetDetailErrorMessage maps an error id to a resource text, and SetVersion accepts versions up to
 * 2. Each method logs its start and end result.
 */
using System;

namespace EZSocketDuo
{
	public class EZSocketDuoBase
	{
    public const uint EZSocketDuoVersion1 = 1;
    public const uint EZSocketDuoVersion2 = 2;
    private uint version = EZSocketDuoVersion2;
    private const uint currentVersion = EZSocketDuoVersion2;
    internal EZSocketDuoLogger          Logger            { get; set; }

		public EZSocketDuoBase()
		{
			Logger = new EZSocketDuoLogger();
			Logger.Initialize();
			Logger.CreateReturnCodeTable(typeof(DuoReturnCodeBase));
		}

		public virtual string GetDetailErrorMessage(int errorId)
		{
			Logger.StartMethod(errorId);

			string errorMessage     = string.Empty;
			try
			{
				// The id is padded to four digits: 12 gives "ErrMsg_0012", 12345 gives
				// "ErrMsg_12345", -7 gives "ErrMsg_-0007".
				string errorMessageKey   = string.Format("ErrMsg_{0:0000}", errorId);
				errorMessage             = ErrorMessage.ResourceManager.GetString(errorMessageKey);
				// A missing key or any exception gives an empty string, never null.
				if (errorMessage == null)
				{
					errorMessage = string.Empty;
				}
			}
			catch (Exception ex)
			{
				Logger.OutputFailLog(ex);

				errorMessage = string.Empty;
			}

			Logger.EndMethod(DuoReturnCodeBase.ResultSuccess);

			return errorMessage;
		}

    public virtual int SetVersion(uint version)
    {
      Logger.StartMethod(version);

      int result = DuoReturnCodeBase.ResultSuccess;
     
      // Since version is unsigned, 0, 1 and 2 are accepted; 3 or more returns
      // ResultErrorVersionUnsupported (32) and keeps the earlier version (2 by default).
      if (version <= currentVersion)
        
      {
        this.version = version;
      }
      else
      {
        result = DuoReturnCodeBase.ResultErrorVersionUnsupported;
      }

      Logger.EndMethod(result);

      return result;
    }
	}
  
}
