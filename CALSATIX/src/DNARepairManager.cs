/*
 * Declares an empty DNARepairManager class in the CALSATIX namespace.
 */
namespace CALSATIX
{
    class DNARepairManager
    {
    }
}
