/*
 * Numeric error codes used as log event ids. GetErrorId turns a member into the int that Logger
 * prefixes with Alert_, so CouldNotBackupFolder is logged as Alert_1003.
 */
namespace ZenleNo.Utility
{
    internal class Error
    {
        public enum ErrorsEnum
        {
            OK = 1,
            Fail = 999,

            GeneralException = 1000,
            MissingConfConnectivityListEmpty = 1001,
            NetworkRelated_Download = 1002,
            CouldNotBackupFolder = 1003,
            MallformedConfiguration = 1004,
            CouldNotInstallCert = 1005,
            CouldNotSendWebRequest = 1006,
            CouldNotRestore = 1007,
            CouldNotRestoreSpecificFile = 1008,
            FileNotfound = 1009,
            LoggedInUserFetchErr = 1010,
        }

        #region public funcs
        public static int GetErrorId(ErrorsEnum error)
        {
            return (int)error;
        }
        #endregion
    }
}
