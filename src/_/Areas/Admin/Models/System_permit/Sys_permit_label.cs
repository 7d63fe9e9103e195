using System.Data.SqlClient;


namespace OneMore.Areas.Admin.Models
{
    /// <summary>
    ///  系统自定义权限表【标签】
    /// </summary>
    [System.ComponentModel.Description("系统自定义权限表【标签】")]
    public class Sys_permit_label
    {
        /// <summary>
        ///	总金额
        /// </summary>
        [Descriper(Name = "总金额", Memo = "会费总金额", Icode = "l01")]
        public float mnall { get; set; }
    }
}
