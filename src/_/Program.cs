/*
 * Exposes the menus over HTTP: GET lists them all, and the two POSTs take granted Qxlist pairs as
 * a JSON body.
 */
using Microsoft.AspNetCore.Builder;
using OneMore.Areas.Admin.Models;
using System.Collections.Generic;

var app = WebApplication.Create(args);

app.MapGet("/Admin/Menus", () => GlistCAmenus.GetALLMenuByReflection());
app.MapPost("/Admin/Menus/weiqx", (List<Qxlist> hadqx) => GlistCAmenus.GetALLweiqx(hadqx));
app.MapPost("/Admin/Menus/hadqx", (List<Qxlist> hadqx) => GlistCAmenus.GetALLhadqx(hadqx));

app.Run();
