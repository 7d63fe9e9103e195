/*
 * Builds permission menus by reflecting over every type in the entry assembly, sorted by full
 * name, and turning members marked with a DescriperAttribute into menu actions grouped under one
 * menu per type. All three methods run the same pass: a menu's name comes from the type's
 * DescriptionAttribute, its link and code come from the type's names, and each action comes from a
 * member's DescriperAttribute. GetALLMenuByReflection keeps every marked member. GetALLweiqx and
 * GetALLhadqx take a list of Qxlist pairs and keep only the non-Super members that are absent from
 * it or present in it. No state is shared between calls, so they can run in any order.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;


namespace OneMore.Areas.Admin.Models
{
    /// <summary>
    /// Static helpers only; nothing is cached, so each call rescans and rebuilds the whole list.
    /// </summary>
    public class GlistCAmenus
    {
        /// <summary>
        /// Returns every marked member of every type, Super ones included; a type with no marked
        /// member adds no menu.
        /// </summary>
        public static List<ReflectMenuModel> GetALLMenuByReflection()
        {
            List<ReflectMenuModel> RMlist = new List<ReflectMenuModel>();

            // Only the entry assembly is scanned, so types from referenced libraries never appear.
            Assembly assembly = Assembly.GetEntryAssembly();

            List<System.Type> types = new List<System.Type>();
            //名 也加到list集合中
            foreach (System.Type t in assembly.GetTypes())
            {
                types.Add(t);
            }

            //对list集合中的type 按名称大小 排序  
            types.Sort(delegate (Type type1, Type type2) { return type1.FullName.CompareTo(type2.FullName); });


            // Sorting by FullName fixes the menu order and decides which type owns a menu when two
            // types share a link.
            foreach (Type type in types)
            {
                var rm = new ReflectMenuModel();
                rm.MenuMx = new List<ReflectMenuActionModel>();

                // GetMembers returns public members only, inherited ones included, so non-public
                // members never become actions.
                MemberInfo[] members = type.GetMembers();

                // Every "Controller" substring is removed, so Sys_permit_button stays as it is and
                // a type named HomeController gives Home.
                string controller = type.Name.Replace("Controller", "");

                // Only the first DescriptionAttribute declared on the type itself is read; without
                // one the menu name falls back to the controller string.
                var sattr = type.GetTypeInfo().GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);

                if (sattr != null && sattr.Count() > 0)
                {
                    foreach (Attribute attr in sattr)
                    {
                        System.ComponentModel.DescriptionAttribute dd = attr as System.ComponentModel.DescriptionAttribute;
                        rm.MenuName = dd.Description;
                        break;
                    }
                }
                else
                {
                    rm.MenuName = controller;
                }

                rm.MenuController = controller;

                // MenuAC is the code later matched against Qxlist.c. With an entry assembly named
                // OneMore, OneMore.Areas.Admin.Models.Sys_permit_button becomes
                // ..admin.models.sys_permit_button here; removing model on the next line leaves
                // ..admin.s.sys_permit_button, whose .s. turns into *, and dropping the dots gives
                // admin*sys_permit_button.
                rm.MenuAC = type.FullName.Replace(assembly.GetName().Name, "").ToLower().Replace("areas", "").Replace("controller", "").Replace(".s.", "_");
                //& 特殊替换
                rm.MenuAC = rm.MenuAC.Replace("model", "").Replace(".s.", "*");
                // Dots are removed last so the .s. replacements above can still find them.
                rm.MenuAC = rm.MenuAC.Replace(".", "");


                // The link is built from the controller string alone, so types with the same short
                // name in different namespaces share one link and are merged below.
                string url = "/AMTF/" + controller + "/";
                rm.MenuLink = url;

                foreach (MemberInfo memberInfo in members)
                {
                    // Members declared by a type whose attributes lack the Public flag are
                    // skipped; inherited members of a public base type pass this test.
                    if (!memberInfo.DeclaringType.GetTypeInfo().Attributes.HasFlag(System.Reflection.TypeAttributes.Public)) continue;

                    var rma = new ReflectMenuActionModel();

                    string action = memberInfo.Name;

                    rma.ActionCode = action;

                    // Names containing angle brackets are skipped before any attribute is read.
                    if (action.Contains("<") || action.Contains(">")) continue;

                    bool bl = false;

                    // Only members carrying a DescriperAttribute become actions; a property's
                    // attribute is not returned for its get_ or set_ accessor, so only the
                    // property itself, such as mnall, is taken.
                    var attributes = memberInfo.GetCustomAttributes(typeof(DescriperAttribute), false);

                    if (attributes != null && attributes.Count() > 0)
                    {

                        foreach (Attribute attr in attributes)
                        {
                            DescriperAttribute dd = attr as DescriperAttribute;


                            rma.ActionSuper = dd.Super;
                            rma.ActionMemo = dd.Memo;
                            rma.ActionName = dd.Name;
                            rma.ActioniCode = dd.Icode;

                            bl = true;


                            // Only the first DescriperAttribute on a member is used.
                            break;
                        }
                    }

                    if (!bl) continue;

                    // Without a Name in the attribute, the member name is shown instead, e.g.
                    // mnall.
                    if (rma.ActionName == null)
                    {
                        rma.ActionName = action;
                    }

                    // Menus are keyed by link: the first qualifying member for a new link adds
                    // this type's menu, carrying this type's name and MenuAC.
                    var pod = RMlist.FirstOrDefault(pm => pm.MenuLink == url);
                    if (pod == null)
                    {

                        rm.MenuMx.Add(rma);
                        RMlist.Add(rm);
                    }
                    else
                    {
                        // A later member whose ActionCode is already in that menu is dropped, so
                        // overloads sharing a name keep only the first, and a second type sharing
                        // the link adds only new names under the first type's menu.
                        var pdy = pod.MenuMx.FirstOrDefault(pm => pm.ActionCode == action);
                        if (pdy == null)
                        {
                            pod.MenuMx.Add(rma);
                        }

                    }

                }


            }

            // Menus follow the sorted type order, and actions follow the order GetMembers returned
            // them within each menu.
            return RMlist;

        }

        /// <summary>
        /// Returns the marked members not yet granted: a member is left out when hadqx holds a pair
        /// whose c equals this type's MenuAC and whose a equals the member name, both compared
        /// ignoring case, or when it is marked Super. With an empty hadqx, every non-Super marked
        /// member is returned.
        /// </summary>
        public static List<ReflectMenuModel> GetALLweiqx(List<Qxlist> hadqx)
        {
            List<ReflectMenuModel> RMlist = new List<ReflectMenuModel>();

            Assembly assembly = Assembly.GetEntryAssembly();

            List<System.Type> types = new List<System.Type>();
            //名 也加到list集合中
            foreach (System.Type t in assembly.GetTypes())
            {
                types.Add(t);
            }

            //对list集合中的type 按名称大小 排序  
            types.Sort(delegate (Type type1, Type type2) { return type1.FullName.CompareTo(type2.FullName); });


            // Same menu, link and code derivation as GetALLMenuByReflection; only the filter
            // inside the attribute loop differs.
            foreach (Type type in types)
            {
                var rm = new ReflectMenuModel();
                rm.MenuMx = new List<ReflectMenuActionModel>();

                MemberInfo[] members = type.GetMembers();

                string controller = type.Name.Replace("Controller", "");

                var sattr = type.GetTypeInfo().GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);

                if (sattr != null && sattr.Count() > 0)
                {
                    foreach (Attribute attr in sattr)
                    {
                        System.ComponentModel.DescriptionAttribute dd = attr as System.ComponentModel.DescriptionAttribute;
                        rm.MenuName = dd.Description;
                        break;
                    }
                }
                else
                {
                    rm.MenuName = controller;
                }

                rm.MenuController = controller;

                rm.MenuAC = type.FullName.Replace(assembly.GetName().Name, "").ToLower().Replace("areas", "").Replace("controller", "").Replace(".s.", "_");
                //& 特殊替换
                rm.MenuAC = rm.MenuAC.Replace("model", "").Replace(".s.", "*");
                rm.MenuAC = rm.MenuAC.Replace(".", "");


                string url = "/AMTF/" + controller + "/";
                rm.MenuLink = url;

                foreach (MemberInfo memberInfo in members)
                {
                    if (!memberInfo.DeclaringType.GetTypeInfo().Attributes.HasFlag(System.Reflection.TypeAttributes.Public)) continue;

                    var rma = new ReflectMenuActionModel();

                    string action = memberInfo.Name;

                    rma.ActionCode = action;

                    if (action.Contains("<") || action.Contains(">")) continue;

                    bool bl = false;

                    var attributes = memberInfo.GetCustomAttributes(typeof(DescriperAttribute), false);

                    if (attributes != null && attributes.Count() > 0)
                    {

                        foreach (Attribute attr in attributes)
                        {
                            DescriperAttribute dd = attr as DescriperAttribute;


                            rma.ActionSuper = dd.Super;
                            rma.ActionMemo = dd.Memo;
                            rma.ActionName = dd.Name;
                            rma.ActioniCode = dd.Icode;

                            bl = true;

                            // Matching uses ActionCode, which is the member name, not the display
                            // name from the attribute; hadqx is only read once a marked member is
                            // reached, so a null list fails only then.
                            if (hadqx.Where(f => string.Compare(f.c, rm.MenuAC, true) == 0 && string.Compare(f.a, rma.ActionCode, true) == 0).Count() > 0)
                            {
                                bl = false;
                            }

                            // Super members are never returned here, whatever hadqx holds.
                            if (dd.Super)
                            {
                                bl = false;
                            }

                            break;
                        }
                    }

                    // Granted and Super members stop here and never reach the grouping step.
                    if (!bl) continue;

                    if (rma.ActionName == null)
                    {
                        rma.ActionName = action;
                    }

                    var pod = RMlist.FirstOrDefault(pm => pm.MenuLink == url);
                    if (pod == null)
                    {

                        rm.MenuMx.Add(rma);
                        RMlist.Add(rm);
                    }
                    else
                    {
                        var pdy = pod.MenuMx.FirstOrDefault(pm => pm.ActionCode == action);
                        if (pdy == null)
                        {
                            pod.MenuMx.Add(rma);
                        }

                    }

                }


            }

            return RMlist;

        }

        /// <summary>
        /// Mirror of GetALLweiqx: keeps only marked, non-Super members whose MenuAC and member name
        /// match a hadqx pair ignoring case. For the same hadqx, a marked non-Super member passes
        /// the filter of exactly one of the two methods, and an empty hadqx yields an empty list.
        /// </summary>
        public static List<ReflectMenuModel> GetALLhadqx(List<Qxlist> hadqx)
        {
            List<ReflectMenuModel> RMlist = new List<ReflectMenuModel>();

            Assembly assembly = Assembly.GetEntryAssembly();

            List<System.Type> types = new List<System.Type>();
            //名 也加到list集合中
            foreach (System.Type t in assembly.GetTypes())
            {
                types.Add(t);
            }

            //对list集合中的type 按名称大小 排序  
            types.Sort(delegate (Type type1, Type type2) { return type1.FullName.CompareTo(type2.FullName); });



            // Same derivation as the other two methods; only the filter inside the attribute loop
            // differs.
            foreach (Type type in types)
            {
                var rm = new ReflectMenuModel();
                rm.MenuMx = new List<ReflectMenuActionModel>();

                MemberInfo[] members = type.GetMembers();

                string controller = type.Name.Replace("Controller", "");

                var sattr = type.GetTypeInfo().GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);

                if (sattr != null && sattr.Count() > 0)
                {
                    foreach (Attribute attr in sattr)
                    {
                        System.ComponentModel.DescriptionAttribute dd = attr as System.ComponentModel.DescriptionAttribute;
                        rm.MenuName = dd.Description;
                        break;
                    }
                }
                else
                {
                    rm.MenuName = controller;
                }

                rm.MenuController = controller;

                rm.MenuAC = type.FullName.Replace(assembly.GetName().Name, "").ToLower().Replace("areas", "").Replace("controller", "").Replace(".s.", "_");
                //& 特殊替换
                rm.MenuAC = rm.MenuAC.Replace("model", "").Replace(".s.", "*");
                rm.MenuAC = rm.MenuAC.Replace(".", "");


                string url = "/AMTF/" + controller + "/";
                rm.MenuLink = url;

                foreach (MemberInfo memberInfo in members)
                {
                    if (!memberInfo.DeclaringType.GetTypeInfo().Attributes.HasFlag(System.Reflection.TypeAttributes.Public)) continue;

                    var rma = new ReflectMenuActionModel();

                    string action = memberInfo.Name;

                    rma.ActionCode = action;

                    if (action.Contains("<") || action.Contains(">")) continue;

                    bool bl = false;

                    var attributes = memberInfo.GetCustomAttributes(typeof(DescriperAttribute), false);

                    if (attributes != null && attributes.Count() > 0)
                    {

                        foreach (Attribute attr in attributes)
                        {
                            DescriperAttribute dd = attr as DescriperAttribute;


                            rma.ActionSuper = dd.Super;
                            rma.ActionMemo = dd.Memo;
                            rma.ActionName = dd.Name;
                            rma.ActioniCode = dd.Icode;

                            bl = true;

                            // For example, a pair with c "ADMIN*SYS_PERMIT_BUTTON" and a "MNALL"
                            // matches property mnall of Sys_permit_button under the MenuAC worked
                            // out above.
                            if (hadqx.Where(f => string.Compare(f.c, rm.MenuAC, true) == 0 && string.Compare(f.a, rma.ActionCode, true) == 0).Count() > 0)
                            {
                                bl = true;
                            }
                            else 
                            {
                                bl = false;
                            }

                            // Checked after the match, so Super overrides a granted pair.
                            if (dd.Super)
                            {
                                bl = false;
                            }

                            break;
                        }
                    }

                    // Unmatched and Super members stop here, so a type none of whose members are
                    // granted adds no menu.
                    if (!bl) continue;

                    if (rma.ActionName == null)
                    {
                        rma.ActionName = action;
                    }

                    var pod = RMlist.FirstOrDefault(pm => pm.MenuLink == url);
                    if (pod == null)
                    {

                        rm.MenuMx.Add(rma);
                        RMlist.Add(rm);
                    }
                    else
                    {
                        var pdy = pod.MenuMx.FirstOrDefault(pm => pm.ActionCode == action);
                        if (pdy == null)
                        {
                            pod.MenuMx.Add(rma);
                        }

                    }

                }


            }

            // Holds only granted, non-Super actions, grouped by link like the other two results.
            return RMlist;

        }
    }


}
