namespace fenroVan
{
    /// <summary>
    /// What an item of the dialog's folder list stands for: the folder's path, and whether it
    /// exists.
    /// </summary>
    public class TFENROVAN
    {
        public bool bValid;
        public string pFileName;
    }
}
