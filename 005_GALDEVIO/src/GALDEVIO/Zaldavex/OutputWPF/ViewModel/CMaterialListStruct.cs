namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    /// <summary>
    /// One entry of the arranger's list of available materials.
    /// </summary>
    public class CMaterialListStruct
    {
        public CMaterialListStruct(string u_strMaterialName)
        {
            MaterialName = u_strMaterialName;
        }

        public string MaterialName { get; private set; }

        public override string ToString()
        {
            return MaterialName;
        }
    }
}
