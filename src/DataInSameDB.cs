namespace BusinessRules
{
    /// <summary>whether the personal (photo) data lives in the sibling database named &lt;db&gt;_P</summary>
    public enum DataInSameDB
    {
        NO,
        YES
    }
}
