/*
 * Names which counter is reset: operating hours, ablated carbon, ablated particle or UV operating
 * hours.
 */
namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
  public enum ECounterReset
  { 
    CounterReset_OperatingHours = 0,
    CounterReset_AblatedCarbon = 1,
    CounterReset_AblatedParticle = 2,
    CounterReset_OperatingHoursUV = 3,
  } //enum ECounterReset


} //namespace SPA.Arion.OutputWPF.ViewModel
