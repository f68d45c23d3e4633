namespace GALDEVIO.ModernUI
{
    /// <summary>
    /// The managed callers' access to the ModernUI message boxes: one ModernUIInterOp per
    /// process, created on first use.
    /// </summary>
    public static class ModernDlg
    {
        private static IModernDialog m_Instance = null;

        public static IModernDialog Instance
        {
            get
            {
                if(m_Instance == null)
                    m_Instance = new ModernUIInterOp();
                return m_Instance;
            }
        }
    }
}
