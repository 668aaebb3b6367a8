namespace DeviceDecode
{
    /// <summary>
    /// 菜类, 用于临时菜窗口的菜类下拉框
    /// </summary>
    public class Menu
    {
        public int id { get; set; }
        public string name { get; set; }
    }
}
