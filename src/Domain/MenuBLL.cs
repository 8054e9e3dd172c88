using System.Data;

namespace Cylaza.Mediware.CAS.Domain
{
    public class MenuBLL
    {
        /// <summary>The menu rights (CMENU_UNIQUEID) of a user in an HO, module and menu type.</summary>
        public DataTable GetUserMenuData(string hoCode, string userCode, string userName, string module, string type, string parent)
        {
            return DataHelper.GetDataTable(
                "SELECT cmenu_uniqueid FROM user_menu WHERE ho_code = @p0 AND user_code = @p1 AND module = @p2 AND menu_type = @p3",
                hoCode, userCode, module, type);
        }
    }
}
