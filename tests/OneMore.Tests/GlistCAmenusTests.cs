/*
 * Checks the three menu endpoints through HTTP against a running program. All tests share one
 * OneMoreServer through the class fixture, so every call reaches the same process. The tests
 * expect exactly two menus, a button table and a label table, each with one action. weiqx should
 * return the menus not granted and hadqx the granted ones, both in the order of the full list.
 */
using OneMore.Areas.Admin.Models;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Xunit;

namespace OneMore.Tests
{
    public class GlistCAmenusTests : IClassFixture<OneMoreServer>
    {
        /// <summary>
        /// Grants the button menu's single action, sent as a JSON array of {c, a} objects that bind
        /// to Qxlist's property names.
        /// </summary>
        private static readonly object[] ButtonGranted = { new { c = "admin*sys_permit_button", a = "mnall" } };

        private readonly OneMoreServer server;

        public GlistCAmenusTests(OneMoreServer server)
        {
            this.server = server;
        }

        /// <summary>
        /// Posts the grant list to the named endpoint and fails on any non-success status before
        /// reading the menus back.
        /// </summary>
        private async Task<List<ReflectMenuModel>> Post(string call, object[] hadqx)
        {
            var response = await server.Client.PostAsJsonAsync("/Admin/Menus/" + call, hadqx);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadFromJsonAsync<List<ReflectMenuModel>>();
        }

        /// <summary>
        /// Reduces a reply to its menu codes so that order and membership can be compared in one
        /// assertion.
        /// </summary>
        private static string[] Codes(List<ReflectMenuModel> menus)
        {
            return menus.Select(m => m.MenuAC).ToArray();
        }

        [Fact]
        public async Task Menus_lists_both_permission_tables_with_their_actions()
        {
            var menus = await server.Client.GetFromJsonAsync<List<ReflectMenuModel>>("/Admin/Menus");

            // Assert.Collection also fixes the count and the order: the button menu first, then
            // the label menu.
            Assert.Collection(menus,
                m =>
                {
                    Assert.Equal(("admin*sys_permit_button", "系统自定义权限表【按钮】", "Sys_permit_button", "/AMTF/Sys_permit_button/"), (m.MenuAC, m.MenuName, m.MenuController, m.MenuLink));
                    var action = Assert.Single(m.MenuMx);
                    Assert.Equal(("mnall", "添加", "高级会员，添加服务按钮", "b01", false), (action.ActionCode, action.ActionName, action.ActionMemo, action.ActioniCode, action.ActionSuper));
                },
                m =>
                {
                    Assert.Equal(("admin*sys_permit_label", "系统自定义权限表【标签】", "Sys_permit_label", "/AMTF/Sys_permit_label/"), (m.MenuAC, m.MenuName, m.MenuController, m.MenuLink));
                    var action = Assert.Single(m.MenuMx);
                    Assert.Equal(("mnall", "总金额", "会费总金额", "l01", false), (action.ActionCode, action.ActionName, action.ActionMemo, action.ActioniCode, action.ActionSuper));
                });
        }

        [Fact]
        public async Task Weiqx_with_the_button_granted_lists_only_the_label()
        {
            Assert.Equal(new[] { "admin*sys_permit_label" }, Codes(await Post("weiqx", ButtonGranted)));
        }

        [Fact]
        public async Task Hadqx_with_the_button_granted_lists_only_the_button()
        {
            Assert.Equal(new[] { "admin*sys_permit_button" }, Codes(await Post("hadqx", ButtonGranted)));
        }

        [Fact]
        public async Task A_grant_needs_both_codes_and_ignores_case()
        {
            // Both codes differ from the menu's only in case, yet they still count as a grant.
            object[] otherCase = { new { c = "ADMIN*Sys_Permit_Button", a = "MNALL" } };
            Assert.Equal(new[] { "admin*sys_permit_label" }, Codes(await Post("weiqx", otherCase)));
            Assert.Equal(new[] { "admin*sys_permit_button" }, Codes(await Post("hadqx", otherCase)));

            // The right menu with an action code it lacks grants nothing, so the button stays
            // ungranted.
            object[] wrongAction = { new { c = "admin*sys_permit_button", a = "add" } };
            Assert.Equal(new[] { "admin*sys_permit_button", "admin*sys_permit_label" }, Codes(await Post("weiqx", wrongAction)));
            Assert.Empty(await Post("hadqx", wrongAction));
        }

        [Fact]
        public async Task Nothing_granted_gives_every_menu_to_weiqx_and_none_to_hadqx()
        {
            // With an empty grant list, weiqx returns the full list in order and hadqx returns an
            // empty list rather than failing.
            Assert.Equal(new[] { "admin*sys_permit_button", "admin*sys_permit_label" }, Codes(await Post("weiqx", new object[0])));
            Assert.Empty(await Post("hadqx", new object[0]));
        }
    }
}
