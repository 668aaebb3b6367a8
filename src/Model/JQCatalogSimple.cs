/*
 * Holds a menu category with its products. The constructor sets ProductIndex to -1, so a category
 * has no product position until one is assigned.
 */
using System.Collections.Generic;

namespace DeviceDecode.Model
{
    public class JQCatalogSimple
    {
        public int ID { get; set; }
        public string name { get; set; }
        public List<JQProductSimple> products { get; set; }

        // 该菜类第一个菜品在菜品列表中的位置, -1 表示没有
        public int ProductIndex { get; set; }

        public JQCatalogSimple(int ID, string name, List<JQProductSimple> products)
        {
            this.ID = ID;
            this.name = name;
            this.products = products;
            this.ProductIndex = -1;
        }
    }
}
