/*
 * Codes EtherCAT device kinds with explicit hex values, from master 0 through I/O box 0x000A, plus
 * passive at 0xFFFF.
 */
namespace LORVEVIK.CAMServiceToolWPF
{
public enum _ECATSlaveType
{
  ECAT_MASTER = 0x0000,
  ECAT_COUPLER = 0x0001,
  ECAT_FIBRECOUPLER = 0x0002,
  ECAT_1PJUNCTION = 0x0003,
  ECAT_2PJUNCTION = 0x0004,
  ECAT_FIBREJUNCTION = 0x0005,
  ECAT_SAFETY_MODULE = 0x0006,
  ECAT_STD_MODULE = 0x0007,
  ECAT_RSxxx_MODULE = 0x0008,
  ECAT_DRIVE = 0x0009,
  ECAT_IOBOX = 0x000A,
  ECAT_PASSIVE = 0xFFFF
};
}
