/*
 * Models one product line as it moves between catalogue and order. It holds identity and pricing
 * fields, chosen attributes in attrs, required side items in subItems, and optional side-item
 * groups in optionItems. The full constructor marks a zero-priced item with a positive ODID as
 * entirely gift. Clone copies attrs and subItems element by element but shares the JQProductSub
 * objects in optionItems. Clone(bool) builds a copy that keeps only checked attributes and
 * flattens required and chosen optional side items into subItems, with fixedItem set to tell them
 * apart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace DeviceDecode.Model
{
    public class JQProductSimple
    {        
        public string NO { get; set; }
        public int ID { get; set; }

        public int soldCount { get; set; }
        public string name { get; set; }
        public string spell { get; set; }
        public double price { get; set; }
        public string perUint { get; set; }
        public int cataID { get; set; }
        public int sellStatus { get; set; }
        public string iconURL { get; set; }
        public int reserve { get; set; }
        public double reserveMoney { get; set; }
        public double gift { get; set; }
        public double count { get; set; }
        public string remark { get; set; }

        public int choose { get; set; }
        public int ODID { get; set; }

        public int ODID1 { get; set; }

        public double vipPrice { get; set; }

        public int printID { get; set; }

        public int isSub { get; set; }

        public List<JQProductAttrItem> attrs { get; set; }
        
        // 该商品可选配菜列表
        public List<JQProductSub> optionItems { get; set; }

        // 该商品必选配菜列表 
        public List<JQProductSimple> subItems { get; set; }

        // 仅用于删除配菜
        public int delFlag { get; set; }

        // 是否锁定做法，例如赠送商品不能修改做法
        public bool fixedItem { get; set; }

        // 是否选中
        public bool ISChecked { get; set; }

        public JQProductSimple()
        {
        }

        public JQProductSimple(int ID, int ODID, string NO, double count, int soldCount, int choose, string name, double price, string perUint, int cataID, int sellStatus, string iconURL, int reserve, string spell, double reserveMoney, double gift, string remark)
        {
            this.NO = NO;
            this.ID = ID;
            this.name = name;
            this.soldCount = soldCount;
            this.price = price;
            this.perUint = perUint;
            this.cataID = cataID;
            this.sellStatus = sellStatus;
            this.iconURL = iconURL;
            this.reserve = reserve;
            this.reserveMoney = reserveMoney;
            this.spell = spell;
            this.count = count;
            this.remark = remark;
            this.gift = gift;
            this.ODID = ODID;
            this.choose = choose;
            // When price is zero or less and ODID is positive, gift becomes the whole count and
            // overrides the gift argument. For example, price 0, ODID 12 and count 2 give gift 2
            // whatever was passed.
            if (price <= 0 && ODID > 0)
            {
                this.gift = this.count;
            }
        }

        public void addSub(JQProductSimple item)
        {
            // The list is created lazily, so subItems stays null until the first side item is
            // added.
            if (this.subItems == null)
            {
                this.subItems = new List<JQProductSimple>();
            }
            this.subItems.Add(item);
        }

        public static JQProductSimple NewFromJSON(string json)
        { 
            // Deserializes a full JSON object through JQJSONConvert.
            return  JQJSONConvert<JQProductSimple>.FromJSON<JQProductSimple>(json);
        }

        public void AddAttrItem(JQProductAttrItem item)
        {
            if (this.attrs == null) {
                // attrs stays null until the first attribute, so readers must check for null.
                this.attrs = new List<JQProductAttrItem> ();
            }
            this.attrs.Add (item);
        }

        public JQProductSimple Clone ()
        {
            // The constructor does not take vipPrice, printID or isSub, so those are set after it.
            JQProductSimple simple = new JQProductSimple (this.ID,this.ODID,this.NO,this.count,this.soldCount,this.choose,this.name,this.price,
                this.perUint,this.cataID,this.sellStatus,this.iconURL,this.reserve,this.spell,this.reserveMoney,this.gift,this.remark);
            // The constructor may overwrite gift for zero-priced items, so the source's gift is
            // copied again to keep it exact.
            simple.gift = this.gift;
            // delFlag, ODID1 and ISChecked are left at their defaults on the copy.
            simple.vipPrice = this.vipPrice;
            simple.printID = this.printID;
            simple.isSub = this.isSub;
            if (this.attrs != null) {
                simple.attrs = new List<JQProductAttrItem>();
                // Each attribute is cloned, so changing the copy's attrs does not touch the
                // source.
                this.attrs.ForEach(i=>{simple.attrs.Add(i.Clone());});
            }
            //sub
            simple.fixedItem = this.fixedItem;
            if (this.subItems != null) {
                List<JQProductSimple> subs = new List<JQProductSimple>();
                // Required side items clone recursively, so their own attrs and subItems are
                // copied too.
                this.subItems.ForEach(i => {
                    JQProductSimple addS = i.Clone();
                    subs.Add(addS);
                });
                simple.subItems = subs;
            }

            // 可替换配菜加
            if (this.optionItems != null)
            {
                // A new list is built, but the JQProductSub objects in it are shared with the
                // source.
                List<JQProductSub> subs = new List<JQProductSub>();
                this.optionItems.ForEach(i => {
                    subs.Add(i);
                });
                simple.optionItems = subs;
            }
            return simple;
        }

        public JQProductSimple Clone(bool selected)
        {
            // The constructor reapplies the zero-price gift rule. vipPrice, printID, isSub and
            // fixedItem are not carried over here.
            JQProductSimple c = new JQProductSimple (this.ID,this.ODID,this.NO,this.count,this.soldCount,this.choose,this.name,this.price,
                                                     this.perUint,this.cataID,this.sellStatus,this.iconURL,this.reserve,this.spell,this.reserveMoney,this.gift,this.remark);
            // 做法
            if (this.attrs != null && selected) {
                // Only checked attributes are kept, as the same objects rather than clones. If
                // none is checked, attrs stays null instead of empty.
                List<JQProductAttrItem> attrs = new List<JQProductAttrItem> ();
                this.attrs.ForEach (i => {
                    if (i.ISChecked){ attrs.Add (i); }
                });
                if (attrs.Count > 0) {
                    c.attrs = attrs;
                }
            }
            // 必选配菜
            List<JQProductSimple> subs = null;
            if (this.subItems != null && selected) {
                // Required side items are cloned and marked fixedItem true.
                subs = new List<JQProductSimple> ();
                this.subItems.ForEach (i => {
                    JQProductSimple s = i.Clone ();
                    s.fixedItem = true;
                    subs.Add (s);
                });
            }

            // 可变配菜
            if (this.optionItems != null && selected) {
                // Optional items with a count above zero follow the required ones, marked
                // fixedItem false. For example, required A plus options B (count 1) and C (count
                // 0) give subItems [A fixed, B not fixed].
                if (subs == null) { subs = new List<JQProductSimple>(); }
                for (int x = 0; x < this.optionItems.Count(); x++) {
                    this.optionItems [x].items.ForEach (v => {
                        if(v.count > 0){
                            JQProductSimple vs = v.Clone ();
                            vs.fixedItem = false;
                            subs.Add (vs);
                        }                        
                    });
                }
            }
            // subs is still null when selected is false or both source lists are null, so the copy
            // then has no subItems.
            c.subItems = subs;
            return c;
        }
    }
}
