/*
 * Names shared by the image-sync code: table names, the column names read from those tables, and
 * the image folder names. The folder names carry their own backslashes so that they can be
 * appended straight onto a base path.
 */
namespace BusinessRules
{
    /// <summary>table, column and folder names of the image sync</summary>
    public class LibConstants
    {
        public const string PhSyncMastTableName = "PHSyncMast";
        public const string PhotoMastTableName = "PhotoMast";
        public const string FingerMastTableName = "FingerMast";
        public const string BackLogTableName = "BackLog";
        public const string TbldsTblnameCOLUMN = "tblname";
        public const string PhSyncMastIDCOLUMN = "PHSyncMastID";
        public const string RCOLUMN = "R";
        public const string TCOLUMN = "T";
        public const string SlNoCOLUMN = "SlNo";
        public const string LocIdCOLUMN = "LocId";
        public const string DtCOLUMN = "Dt";
        public const string PhIdCOLUMN = "PhId";
        public const string FdtCOLUMN = "Fdt";
        public const string TdtCOLUMN = "Tdt";
        public const string EdtCOLUMN = "Edt";
        public const string FileNameCOLUMN = "FileName";
        public const string RemarkCOLUMN = "Remark";
        public const string BranchTimeZone = "BranchTimeZone";
        /// <summary>
        /// The data folder name has only a leading backslash, while the rejected folder name also
        /// ends in one, so a file name can follow the rejected folder directly but needs its own
        /// separator after the data folder.
        /// </summary>
        public const string ImageDataFolderName = "\\ImageData";
        public const string ImageRejectedFolderName = "\\ImageRejected\\";
        public const string PrepareDSForUpdation = "PrepareDSForUpdation";
    }
}
