namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    /// <summary>
    /// Index of a relief parameter handed to ArrangerVM.SetParameterXXX when several objects are
    /// selected, so the arranger sets that one parameter on every selected object.
    /// </summary>
    public enum CParameterListIdx
    {
        Engraving3DListIdx_Depth = 0,
        Engraving3DListIdx_Plateau,
        Engraving3DListIdx_Angle0,
        Engraving3DListIdx_Angle99,
        Engraving3DListIdx_FirstStep0,
        Engraving3DListIdx_FirstStep99,
        Engraving3DListIdx_DistortionXDeg,
        Engraving3DListIdx_DistortionYDeg,
        Engraving3DListIdx_LW,
        Engraving3DListIdx_LW_Angle,
        Engraving3DListIdx_LW_FirstStepHeight,
        Engraving3DListIdx_LW_Distance,
        Engraving3DListIdx_LW_Thicknes,
        Engraving3DListIdx_UseUndercut,
        Engraving3DListIdx_UndercutCurveName,
        Engraving3DListIdx_UndercutValue_um,
        Engraving3DListIdx_UndercutValueLW_um,
        Engraving3DListIdx_FallOffMode,
        Engraving3DListIdx_UseAutoCalcX,
        Engraving3DListIdx_UseAutoCalcY,
        Engraving3DListIdx_AutoCalcDotSizeX,
        Engraving3DListIdx_AutoCalcDotSizeY,
        Engraving3DListIdx_FallOffAngleX,
        Engraving3DListIdx_FallOffAngleY,
        Engraving3DListIdx_FallOffSizeX,
        Engraving3DListIdx_FallOffSizeY,
        Engraving3DListIdx_FallOffGraphData_Y,
    }
}
