/*
 * Exercises the local cache managers against SQLite. Each test empties the tables it uses with
 * DeleteAll, inserts rows from JSON, changes them through SQL fragments and reads them back as
 * Hashtables, which the static HashtableTo… helpers turn into model objects. UpdateOne takes a
 * bare SET clause and a bare condition. The select and delete calls instead take a text that
 * already starts with "where", or null for every row. The last test checks that a lower stored
 * DataBaseVersion makes JQSettingInfo.UpdateTableStructure drop the cache tables, and that
 * constructing a manager creates its table again.
 */
using System.Collections;
using System.Linq;
using DeviceDecode.DataBase;
using DeviceDecode.Utils;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DeviceDecode.Tests
{
    /// <summary>
    /// The local cache: the managers on a real SQLite file in the temporary JQCurrentDir.
    /// </summary>
    public class CacheTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so TestEnv.Init runs before each one.
        /// </summary>
        public CacheTests()
        {
            TestEnv.Init();
        }

        [Fact]
        public void MenuProductAndAttributesRoundTrip()
        {
            MenuManage menu = new MenuManage();
            menu.DeleteAll();
            menu.InsertList(JArray.Parse("[{ID:1,name:'热菜',NO:'1'},{ID:2,name:'凉菜',NO:'2'}]"));
            // The first argument is the SET part and the second the condition, neither with its
            // keyword; only row 2 is renamed.
            menu.UpdateOne("name = '凉菜类'", "ID = 2");
            // With a null filter every row comes back, and the test expects them in ID order, 1
            // then 2, with the renamed value.
            Assert.Equal(new[] { "热菜", "凉菜类" }, menu.SelectListToMap(null, true).Select(h => MenuManage.HashtableToJQCatalogSimple(h).name));

            ProductManage products = new ProductManage();
            products.DeleteAll();
            // The apostrophe in the name checks that a quote inside a value is stored and read
            // back intact.
            products.InsertList(JArray.Parse("[{ID:7,NO:'1007',name:\"O'Neil 鸡\",spell:'ONJ',price:12.5,cataID:1,sellStatus:1,choose:1}]"));
            // The filter is lowercase while spell was stored as 'ONJ'. SQLite's LIKE ignores ASCII
            // case, so the row still matches, and Single fails unless exactly one row does.
            Model.JQProductSimple p = ProductManage.HashtableToJQProductSimple(products.SelectListToMap("where spell like '%onj%'", true).Single());
            // price went in as 12.5 and comes out as a double; cataID and choose come out as ints.
            Assert.Equal(new object[] { 7, "1007", "O'Neil 鸡", 12.5, 1, 1 }, new object[] { p.ID, p.NO, p.name, p.price, p.cataID, p.choose });

            ProductAttrManage attrs = new ProductAttrManage();
            attrs.DeleteAll();
            // The second attribute belongs to product 8, so the productID = 7 filter must leave it
            // out.
            attrs.InsertList(JArray.Parse("[{ID:3,productID:7,name:'大份',text:'大份',price:5,type:1},{ID:4,productID:8,name:'小份',text:'小份',price:0,type:1}]"));
            Model.JQProductAttrItem a = ProductAttrManage.HashtableToJQProductAttrItem(attrs.SelectListToMap("where productID = 7", true).Single());
            // A price stored as the integer 5 reads back as the double 5.0.
            Assert.Equal(new object[] { 3, "大份", 5.0, 1 }, new object[] { a.ID, a.text, a.price, a.type });

            products.DeleteAll();
            // After DeleteAll the result is an empty collection rather than null, which
            // Assert.Empty needs.
            Assert.Empty(products.SelectListToMap(null, false));
        }

        [Fact]
        public void DesksAndEmployeesInsertUpdateDelete()
        {
            DeskManage desks = new DeskManage();
            desks.DeleteAll();
            // Only desk 2 carries order fields; desk 1 leaves them unset.
            desks.InsertList(JArray.Parse("[{ID:1,deskNO:'A01',deskName:'大厅1',deskStatus:0},{ID:2,deskNO:'A02',deskName:'大厅2',deskStatus:1,orderID:5,orderNO:'N5',saleMoney:28,payStatus:0,serviceStatus:0,totalNum:2,createTime:1}]"));
            desks.UpdateOne("deskName = '包间'", "ID = 1");
            Hashtable two = desks.SelectOneToMap("where ID = 2", true);
            Model.JQDeskInfo info = DeskManage.HashtableToJQDeskInfo(two);
            // saleMoney 28 comes back as 28.0 and totalNum as the int 2.
            Assert.Equal(new object[] { "N5", 28.0, 2 }, new object[] { info.orderNO, info.saleMoney, info.totalNum });
            Assert.Equal("包间", desks.SelectOneToMap("where ID = 1", true)["deskName"]);
            // DeleteOne takes the full "where" text, unlike UpdateOne's bare condition; one of the
            // two desks remains.
            desks.DeleteOne("where ID = 1", true);
            Assert.Single(desks.SelectListToMap(null, false));

            EmployeeManage employees = new EmployeeManage();
            employees.DeleteAll();
            employees.InsertOne(JObject.Parse("{aId:1,name:'张三',token:'t',no:'01',pwd:'1234',dcjNo:'001'}"));
            employees.UpdateOne("name = '李四'", "aId = 1");
            Assert.Equal("李四", employees.SelectOneToMap("where dcjNo = '001'", true)["name"]);
            // A blank SET clause makes UpdateOne return -1.
            Assert.Equal(-1, employees.UpdateOne(" ", "aId = 1"));
        }

        [Fact]
        public void ReadsLeaveNoStatementOpenSoTablesCanBeDropped()
        {
            DeskManage desks = new DeskManage();
            desks.DeleteAll();
            desks.InsertList(JArray.Parse("[{ID:1,deskNO:'A01',deskName:'大厅1',deskStatus:0},{ID:2,deskNO:'A02',deskName:'大厅2',deskStatus:0}]"));
            // One row is read out of two. If that read kept its statement open, SQLite could not
            // drop the table on the next line.
            Assert.NotNull(desks.SelectOneToMap(null, false));
            DeskManage.DropTable();
            Assert.False(DeskManage.Exist());

            MenuManage menu = new MenuManage();
            menu.DeleteAll();
            menu.InsertList(JArray.Parse("[{ID:1,name:'热菜',NO:'1'},{ID:2,name:'凉菜',NO:'2'}]"));
            Assert.NotNull(menu.SelectOneToMap(null, false));
            MenuManage.DropTable();
            Assert.False(MenuManage.Exist());

            EmployeeManage employees = new EmployeeManage();
            employees.DeleteAll();
            employees.InsertOne(JObject.Parse("{aId:1,name:'张三',token:'t',no:'01',pwd:'1234',dcjNo:'001'}"));
            employees.InsertOne(JObject.Parse("{aId:2,name:'李四',token:'t',no:'02',pwd:'1234',dcjNo:'002'}"));
            Assert.NotNull(employees.SelectOneToMap(null, false));
            EmployeeManage.DropTable();
            Assert.False(EmployeeManage.Exist());
            // Constructing the desk and menu managers again recreates the tables this test
            // dropped.
            new DeskManage();
            new MenuManage();
        }

        [Fact]
        public void RisingDataBaseVersionDropsTheCacheTables()
        {
            // The constructors make sure both tables exist before the version check.
            new MenuManage();
            new DeskManage();
            // Storing version "0" puts the stored version below the "1" that UpdateTableStructure
            // writes, so the next call drops the cache tables.
            new SettingManage().UpdateByJObject("DataBaseVersion", "0");
            JQSettingInfo.UpdateTableStructure();
            Assert.False(MenuManage.Exist());
            Assert.False(DeskManage.Exist());
            Assert.Equal("1", new SettingManage().SelectOneToJObject()["DataBaseVersion"].ToString());

            // With the version already "1", a second run leaves the newly created menu table in
            // place.
            new MenuManage();
            JQSettingInfo.UpdateTableStructure();
            Assert.True(MenuManage.Exist());
        }
    }
}
