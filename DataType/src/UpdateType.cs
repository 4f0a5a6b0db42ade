/*
 * Lists the kinds of update, implicitly numbered 0 to 5 in declaration order.
 */
namespace DataType
{
    public enum UpdateType
    {
        UpdateType_stm32app,
        UpdateType_fpga,
        UpdateType_stm8,
        UpdateType_ui,
        UpdateType_stmboot,
        UpdateType_VERSION
    }
}
