namespace DeviceDecode
{
	/// <summary>
	/// Delegate type taking one JQUpdateOrderHandle and returning nothing.
	/// </summary>
	internal delegate void testc(DeviceDecode.Services.JQUpdateOrderHandle oo);
}
