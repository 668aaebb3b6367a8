/*
 * Defines the order-change payload. JQOrderingItem lines, each with attribute IDs and side-item ID
 * and count pairs, are grouped into attached, removes and updates lists under one order ID.
 * NewInstance copies the needed fields from JQProductSimple lists into these lines. It leaves a
 * list null when its input is null or empty. ToString serializes the whole object to JSON.
 */
using DeviceDecode.Utils;
using System.Collections.Generic;

namespace DeviceDecode.Model
{
    public class JQOrderingItem
    {
        public int ID { get; set; }
        public int ODID { get; set; }
        public double count { get; set; }
        public double gift { get; set; }
        public string remark { get; set; }
        public List<JQOrderingAttrItem> attrs { get; set; }
        public List<JQOrderingSubItem> subItems { get; set; }

        /// <summary>
        /// attrs is created on first use, so a line with no attributes keeps it null.
        /// </summary>
        public void addAttrID(int ID)
        {
            if (this.attrs == null)
            {
                this.attrs = new List<JQOrderingAttrItem>();
            }
            JQOrderingAttrItem attr = new JQOrderingAttrItem(ID);
            this.attrs.Add(attr);
        }

        /// <summary>
        /// Each call appends a new entry, so the same ID added twice appears twice.
        /// </summary>
        public void addSubItem(int ID, double count)
        {
            if (this.subItems == null)
            {
                this.subItems = new List<JQOrderingSubItem>();
            }
            JQOrderingSubItem sub = new JQOrderingSubItem(ID, count);
            this.subItems.Add(sub);
        }
    }
    public class JQOrderingSubItem
    {
        public int ID { get; set; }
        public double count { get; set; }
        public JQOrderingSubItem(int ID, double count)
        {
            this.count = count;
            this.ID = ID;
        }
    }
    public class JQOrderingAttrItem
    {
        public int ID { get; set; }
        public JQOrderingAttrItem(int ID)
        {
            this.ID = ID;
        }
    }

    public class JQOrdingDetailItem
    {
        public int ODID { get; set; }
        public int count { get; set; }
    }
    class JQRequestOrdering
    {
        public List<JQOrderingItem> attached { get; set; }
        public List<JQOrderingItem> removes { get; set; }
        public List<JQOrderingItem> updates { get; set; }

        public string remark { get; set; }

        public int totalNum { get; set; }

        public string deskNO { get; set; }

        public int ID { get; set; }

        public int userID { get; set; }
		
		public int noPrint { get; set; }
        /// <summary>
        /// deskNO, userID and noPrint are not set here and keep their defaults unless the caller
        /// assigns them.
        /// </summary>
        public static JQRequestOrdering NewInstance(int ID, List<JQProductSimple> list, List<JQProductSimple> removes, List<JQProductSimple> updates, string remark, int totalNum)
        {
            JQRequestOrdering or = new JQRequestOrdering();
            or.remark = remark;
            or.totalNum = totalNum;
            or.ID = ID;
            // Attached lines carry side items but no ODID. Removes and updates carry ODID but no
            // side items.
            if (list != null && list.Count > 0)
            {
                or.attached = new List<JQOrderingItem>();
                foreach (JQProductSimple item in list)
                {
                    JQOrderingItem orItem = new JQOrderingItem();
                    // Each JQProductAttrItem is reduced to its ID.
                    if (item.attrs != null)
                    {
                        item.attrs.ForEach(i =>
                        {
                            orItem.addAttrID(i.ID);
                        });
                    }
                    if (item.subItems != null)
                    {
                        item.subItems.ForEach(i =>
                        {
                            // Each side item is reduced to its ID and count, and its own attrs and
                            // nested side items are not sent.
                            orItem.addSubItem(i.ID, i.count);
                        });
                    }
                    orItem.count = item.count;
                    orItem.ID = item.ID;
                    orItem.remark = item.remark;
                    orItem.gift = item.gift;
                    or.attached.Add(orItem);
                }
            }
            if (removes != null && removes.Count > 0)
            {
                or.removes = new List<JQOrderingItem>();
                foreach (JQProductSimple item in removes)
                {
                    JQOrderingItem orItem = new JQOrderingItem();
                    if (item.attrs != null)
                    {
                        item.attrs.ForEach(i =>
                        {
                            orItem.addAttrID(i.ID);
                        });
                    }
                    orItem.count = item.count;
                    orItem.ID = item.ID;
                    // ODID is copied for removed lines along with the rest of the line's fields.
                    orItem.ODID = item.ODID;
                    orItem.gift = item.gift;
                    orItem.remark = item.remark;
                    or.removes.Add(orItem);
                }
            }
            // Updates are built the same way as removes: attrs, count, ID, ODID, remark and gift,
            // with no side items.
            if (updates != null && updates.Count > 0)
            {
                or.updates = new List<JQOrderingItem>();
                foreach (JQProductSimple item in updates)
                {
                    JQOrderingItem orItem = new JQOrderingItem();
                    if (item.attrs != null)
                    {
                        item.attrs.ForEach(i =>
                        {
                            orItem.addAttrID(i.ID);
                        });
                    }
                    orItem.count = item.count;
                    orItem.ID = item.ID;
                    orItem.ODID = item.ODID;
                    orItem.remark = item.remark;
                    orItem.gift = item.gift;
                    or.updates.Add(orItem);
                }
            }
            return or;
        }

        public override string ToString()
        {
            // Serializes this object to JSON through JQJSONConvert's ToJSON.
            return JQJSONConvert<JQRequest>.ToJSON(this);
        }
    }
}
