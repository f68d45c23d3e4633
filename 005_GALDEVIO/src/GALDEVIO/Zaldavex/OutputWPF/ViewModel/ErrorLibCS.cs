// Stands in for the error number library ErrorLibCS of the CAM software (not part of this
// project): only the numbers OutputWPF raises. An error number is the return value plus the
// class; the module goes into the status field (ZaldavexExceptions.CreateException).
namespace ErrorLibCS
{
    public enum EReturnValue
    {
        RetVal_STATEOBJECT_DEVICE_NOT_SET = 20001,
    }

    public enum EErrorClass
    {
        RetVal_CLS_VIEW_MODEL = 0,
    }

    public enum EErrorModule
    {
        RetVal_MOD_VM_DEVICE_VM = 1,
    }
}
