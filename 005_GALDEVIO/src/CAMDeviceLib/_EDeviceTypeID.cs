/*
 * Gives each machine type a sequential int ID by defining every member as its predecessor plus
 * one, so the IDs run densely from 1 to 44 between the Undefined and MarkerEnd bounds.
 */
using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    // Generated from 'CAMDeviceLib._EDeviceTypeID'
    public enum _EDeviceTypeID // : int 
    {
        /// <summary>
        /// MarkerBegin and Undefined both hold 0, so they compare equal, and Enum.ToString on 0 may
        /// return either name.
        /// </summary>
        DeviceTypeID_MarkerBegin = 0,
        DeviceTypeID_Undefined = 0,
        /// <summary>
        /// Because each value comes from its predecessor, inserting a member in the middle
        /// renumbers every later member and shifts MarkerEnd with them.
        /// </summary>
        DeviceTypeID_Morpheus621X = DeviceTypeID_Undefined + 1,
        DeviceTypeID_ecoLEN531X = DeviceTypeID_Morpheus621X + 1,
        DeviceTypeID_bestLEN541X = DeviceTypeID_ecoLEN531X + 1,
        DeviceTypeID_Agrios51XX = DeviceTypeID_bestLEN541X + 1,
        DeviceTypeID_rotaLEN551X = DeviceTypeID_Agrios51XX + 1,
        /// <summary>
        /// Following the chain from Morpheus621X at 1 through ecoLEN531X 2, bestLEN541X 3,
        /// Agrios51XX 4 and rotaLEN551X 5 gives Helios6010 the value 6.
        /// </summary>
        DeviceTypeID_Helios6010 = DeviceTypeID_rotaLEN551X + 1,
        DeviceTypeID_Morpheus631XF = DeviceTypeID_Helios6010 + 1,
        DeviceTypeID_bestLEN641X = DeviceTypeID_Morpheus631XF + 1,
        DeviceTypeID_LEN4000bL = DeviceTypeID_bestLEN641X + 1,
        DeviceTypeID_Neos5010 = DeviceTypeID_LEN4000bL + 1,
        DeviceTypeID_bestLEN841X = DeviceTypeID_Neos5010 + 1,
        DeviceTypeID_NeosFCLD = DeviceTypeID_bestLEN841X + 1,
        DeviceTypeID_MAX4000 = DeviceTypeID_NeosFCLD + 1,
        DeviceTypeID_DLE6510 = DeviceTypeID_MAX4000 + 1,
        DeviceTypeID_rotaLEN561X = DeviceTypeID_DLE6510 + 1,
        DeviceTypeID_LEX68XX = DeviceTypeID_rotaLEN561X + 1,
        DeviceTypeID_Agrios52XX = DeviceTypeID_LEX68XX + 1,
        DeviceTypeID_rotaLEX6630F = DeviceTypeID_Agrios52XX + 1,
        /// <summary>
        /// TestMachine resolves to 19, inside the marker range, so a bounds check alone accepts it
        /// like any other machine ID.
        /// </summary>
        DeviceTypeID_TestMachine = DeviceTypeID_rotaLEX6630F + 1,
        DeviceTypeID_LEX68XXC = DeviceTypeID_TestMachine + 1,
        DeviceTypeID_LEX861X = DeviceTypeID_LEX68XXC + 1,
        DeviceTypeID_LEX69XX = DeviceTypeID_LEX861X + 1,
        DeviceTypeID_DLX7XX = DeviceTypeID_LEX69XX + 1,
        DeviceTypeID_LEX70XX = DeviceTypeID_DLX7XX + 1,
        DeviceTypeID_DLE761X = DeviceTypeID_LEX70XX + 1,
        DeviceTypeID_bestLEN511X = DeviceTypeID_DLE761X + 1,
        /// <summary>
        /// The same chain puts GalvanoDevice at 27 and DeveloperDevice at 28.
        /// </summary>
        DeviceTypeID_GalvanoDevice = DeviceTypeID_bestLEN511X + 1,
        DeviceTypeID_DeveloperDevice = DeviceTypeID_GalvanoDevice + 1,
        DeviceTypeID_variLEX7XXX = DeviceTypeID_DeveloperDevice + 1,
        DeviceTypeID_ecoLEN731X = DeviceTypeID_variLEX7XXX + 1,
        DeviceTypeID_bestLEN741X = DeviceTypeID_ecoLEN731X + 1,
        DeviceTypeID_variLEX82XX = DeviceTypeID_bestLEN741X + 1,
        DeviceTypeID_variLEX81XX = DeviceTypeID_variLEX82XX + 1,
        DeviceTypeID_rotaLEN751X = DeviceTypeID_variLEX81XX + 1,
        DeviceTypeID_secuLEN761X = DeviceTypeID_rotaLEN751X + 1,
        DeviceTypeID_variLEX81XXT = DeviceTypeID_secuLEN761X + 1,
        DeviceTypeID_DLE861XC = DeviceTypeID_variLEX81XXT + 1,
        DeviceTypeID_DLE861XF = DeviceTypeID_DLE861XC + 1,
        DeviceTypeID_DLE8011 = DeviceTypeID_DLE861XF + 1,
        DeviceTypeID_LEN831X = DeviceTypeID_DLE8011 + 1,
        DeviceTypeID_LEN871X = DeviceTypeID_LEN831X + 1,
        DeviceTypeID_LEX80XX = DeviceTypeID_LEN871X + 1,
        DeviceTypeID_LEX891X = DeviceTypeID_LEX80XX + 1,
        DeviceTypeID_LEN931X = DeviceTypeID_LEX891X + 1,
        /// <summary>
        /// MarkerEnd is one past the last real ID, here LEN931X + 1 = 45. A valid ID lies above
        /// Undefined and below MarkerEnd.
        /// </summary>
        DeviceTypeID_MarkerEnd = DeviceTypeID_LEN931X + 1,
    }
}
