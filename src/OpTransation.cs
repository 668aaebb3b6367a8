/*
 * Declares a delegate that takes one JQUpdateOrderHandle and returns nothing.
 */
namespace DeviceDecode
{
	internal delegate void UpdateOrderCallback(DeviceDecode.Services.JQUpdateOrderHandle handle);
}
