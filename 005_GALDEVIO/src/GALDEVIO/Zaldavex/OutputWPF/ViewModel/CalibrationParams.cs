namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    /// <summary>
    /// Command parameter of the check page: where the calibrated test pattern is engraved and with
    /// which material (sibling of CalibrationEngravingParams).
    /// </summary>
    public class CalibrationCheckParams
    {
        public double m_dbStartX;
        public double m_dbStartY;
        public double m_dbWidth;
        public double m_dbHeight;
        public string m_strMaterialName;

        public CalibrationCheckParams(double u_dbStartX, double u_dbStartY, double u_dbWidth, double u_dbHeight, string u_strMaterialName)
        {
            m_dbStartX = u_dbStartX;
            m_dbStartY = u_dbStartY;
            m_dbWidth = u_dbWidth;
            m_dbHeight = u_dbHeight;
            m_strMaterialName = u_strMaterialName;
        }
    }

    /// <summary>
    /// Command parameter of the measuring step: the measured strip and whether the surface is
    /// compensated.
    /// </summary>
    public class CalibrationMeasuringParams
    {
        public double m_dbStartX;
        public double m_dbWidth;
        public bool m_boSurfaceCompensation;

        public CalibrationMeasuringParams(double u_dbStartX, double u_dbWidth, bool u_boSurfaceCompensation)
        {
            m_dbStartX = u_dbStartX;
            m_dbWidth = u_dbWidth;
            m_boSurfaceCompensation = u_boSurfaceCompensation;
        }
    }
}
