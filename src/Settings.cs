namespace Common
{
    public class Settings
    {
        /// <summary>the Company row's head-office location and active PhId, loaded at start</summary>
        public static CompanyInfo companyInfo = new CompanyInfo();

        public class CompanyInfo
        {
            public string hoLocID = string.Empty;
            public string ActivePHID = string.Empty;
        }
    }
}
