/*
 * Drives the menu items page through rendering and clicks, then checks both the markup and the
 * stored items read back from the menu service. Most tests seed items first; as the assertions
 * expect, a seeded item named X shows as "X menu". Asynchronous loading is waited for with
 * WaitForAssertion, which retries until the check passes or times out.
 */
using EasyAbp.Abp.DynamicMenu.MenuItems.Dtos;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;

namespace Tests;

public class MenuPageTests : PageTest
{
    [Fact]
    public void ListsTheItemsSortedByOrderWithTheirSubmenus()
    {
        Seed("Home", order: 2);
        Seed("About", order: 1, permission: "EasyAbp.Abp.DynamicMenu.MenuItem");
        Seed("News", "Home");

        var cut = RenderMenuPage();

        // About (Order 1) precedes Home (Order 2), and News follows as Home's submenu; the " menu"
        // filter drops other tree labels such as the root.
        cut.WaitForAssertion(() => Assert.Equal(
            new[] { "About menu", "Home menu", "News menu" },
            cut.FindAll(".mud-treeview-item-content .mud-typography-body1").Select(e => e.TextContent).Where(t => t.EndsWith(" menu"))));
        Assert.Contains("Root of site (Container of the main menus)", cut.Markup);
        Assert.Contains("EasyAbp.Abp.DynamicMenu.MenuItem", cut.Markup);
        Assert.Contains("Menu items", cut.Find("h3").TextContent);
    }

    [Fact]
    public void AContainerAddressListsTheSubmenusOfThatItem()
    {
        Seed("Home");
        Seed("News", "Home");
        Seed("About");
        var nav = Services.GetRequiredService<NavigationManager>();

        // Rendered for the Home container, the page shows only Home's submenus, so top-level About
        // is absent.
        var cut = RenderMenuPage("Home");

        cut.WaitForAssertion(() => Assert.Contains("News menu", cut.Markup));
        Assert.DoesNotContain("About menu", cut.Markup);
        Assert.Contains("Container: Home", cut.Find(".mud-typography-subtitle1").TextContent);
        // Both Open and Menu lead to the item's own address, ending in its escaped name.
        ClickRowAction(cut, "News menu", "Open");
        Assert.EndsWith("/Abp/DynamicMenu/MenuItems/MenuItem/News", nav.Uri);
        ClickRowAction(cut, "News menu", "Menu");
        Assert.EndsWith("/Abp/DynamicMenu/MenuItems/MenuItem/News", nav.Uri);
    }

    [Fact]
    public void TheToolbarCollapsesAndExpandsTheWholeTree()
    {
        Seed("Home");
        Seed("News", "Home");
        Seed("Latest", "News");
        var cut = RenderMenuPage();
        cut.WaitForAssertion(() => Assert.Contains("Latest menu", cut.Markup));
        int Expanded() => cut.FindAll(".mud-treeview-item-arrow-expand.mud-transform").Count;
        // Home and News have submenus and Latest has none, so two arrows show expanded; collapsing
        // all gives none, and expanding all gives two again.
        Assert.Equal(2, Expanded());

        ClickButton(cut, "Collapse all");
        cut.WaitForAssertion(() => Assert.Equal(0, Expanded()));
        ClickButton(cut, "Expand all");
        cut.WaitForAssertion(() => Assert.Equal(2, Expanded()));
    }

    [Fact]
    public async Task NewMenuCreatesATopLevelItemUnderTheNameTyped()
    {
        Seed("About");
        var cut = RenderMenuPage();
        cut.WaitForAssertion(() => Assert.Contains("About menu", cut.Markup));
        // An edit is opened and cancelled first; the create that follows must still start empty
        // and yield a top-level item.
        ClickRowAction(cut, "About menu", "Edit");
        ClickButton(Dialogs, "Cancel");

        ClickButton(cut, "New menu");
        Type("Name", "Contact");
        Type("Display name", "Contact us");
        Type("Order", "3");
        // The first checkbox in the dialog sets Required, which CreateAsync stores as
        // IsRequirment.
        Dialogs.Find("input[type=checkbox]").Change(true);
        ClickButton(Dialogs, "Save");

        cut.WaitForAssertion(() => Assert.Contains("Contact us", cut.Markup));
        var stored = await Service.GetAsync(new MenuItemKey { Name = "Contact" });
        Assert.Equal(("Contact us", 3, true), (stored.DisplayName, stored.Order, stored.IsRequirment));
        // No parent was typed, so the blank parent was stored as null; About and Contact make two
        // items.
        Assert.Null(stored.ParentName);
        Assert.Equal(2, (await Service.GetMenuItemsAsync()).Count);
    }

    [Fact]
    public async Task AnEmptyNameIsRefusedWithAMessage()
    {
        var cut = RenderMenuPage();

        ClickButton(cut, "New menu");
        Type("Display name", "Nameless");
        ClickButton(Dialogs, "Save");

        var snackbar = Services.GetRequiredService<MudBlazor.ISnackbar>();
        // The service's ArgumentException reaches the snackbar through the page base's error
        // handler.
        cut.WaitForAssertion(() => Assert.Contains("The menu item needs a name.", snackbar.ShownSnackbars.Select(s => s.Message)));
        Assert.Empty(await Service.GetMenuItemsAsync());
        // The dialog stays open with the typed text, since it closes only after a successful
        // create.
        Assert.Contains("Nameless", Dialogs.Markup);
    }

    [Fact]
    public async Task NewSubmenuCreatesTheItemUnderItsParentWithThePickedPermission()
    {
        Seed("Home");
        var cut = RenderMenuPage();
        cut.WaitForAssertion(() => Assert.Contains("Home menu", cut.Markup));

        ClickRowAction(cut, "Home menu", "New submenu");
        Type("Name", "News");
        Type("Display name", "Latest news");
        // Choosing "Create menu items", the Create permission's display name, stores that
        // permission's full name as Permission.
        Pick(0, "Create menu items");
        ClickButton(Dialogs, "Save");

        cut.WaitForAssertion(() => Assert.Contains("Latest news", cut.Markup));
        // Home's fetched copy nests exactly one submenu, the new item.
        var news = (await Service.GetAsync(new MenuItemKey { Name = "Home" })).MenuItems.Single();
        Assert.Equal(("News", "EasyAbp.Abp.DynamicMenu.MenuItem.Create"), (news.Name, news.Permission));
        Assert.Contains("EasyAbp.Abp.DynamicMenu.MenuItem.Create", cut.Markup);
    }

    [Fact]
    public async Task EditShowsTheItemAndStoresTheChangesUnderItsName()
    {
        Seed("Home", permission: "EasyAbp.Abp.DynamicMenu.MenuItem");
        Seed("About", permission: "EasyAbp.Abp.DynamicMenu.MenuItem");
        var cut = RenderMenuPage();
        cut.WaitForAssertion(() => Assert.Contains("About menu", cut.Markup));

        ClickRowAction(cut, "About menu", "Edit");
        // The title shows the item's Name, and the fields are prefilled from the fetched item.
        Assert.Equal("About", Dialogs.Find(".mud-dialog-title").TextContent.Trim());
        Assert.Equal("About menu", Dialogs.FindAll("label").First(l => l.TextContent == "Display name")
            .ParentElement!.QuerySelector("input")!.GetAttribute("value"));
        Type("Display name", "About us");
        Type("Url", "/about");
        Pick(1, "Edit menu items");
        ClickButton(Dialogs, "Save");

        cut.WaitForAssertion(() => Assert.Contains("About us", cut.Markup));
        var about = await Service.GetAsync(new MenuItemKey { Name = "About" });
        Assert.Equal(("About us", "/about", "EasyAbp.Abp.DynamicMenu.MenuItem.Update"), (about.DisplayName, about.Url, about.Permission));
        var home = await Service.GetAsync(new MenuItemKey { Name = "Home" });
        // Home keeps its values: the edit changed only the item under its own key.
        Assert.Equal(("Home menu", "EasyAbp.Abp.DynamicMenu.MenuItem"), (home.DisplayName, home.Permission));
    }

    [Fact]
    public async Task DeleteRemovesTheItemWithItsSubmenus()
    {
        Seed("Home");
        Seed("News", "Home");
        Seed("About");
        var cut = RenderMenuPage();
        cut.WaitForAssertion(() => Assert.Contains("News menu", cut.Markup));

        ClickRowAction(cut, "Home menu", "Delete");

        // Removing Home takes News with it, leaving only About stored.
        cut.WaitForAssertion(() => Assert.DoesNotContain("Home menu", cut.Markup));
        Assert.DoesNotContain("News menu", cut.Markup);
        Assert.Equal(new[] { "About" }, (await Service.GetMenuItemsAsync()).Select(x => x.Name));
    }

    [Fact]
    public void DetailsShowsTheValuesOfTheChosenItem()
    {
        Seed("Home", order: 5);
        Seed("About");
        var cut = RenderMenuPage();
        cut.WaitForAssertion(() => Assert.Contains("Home menu", cut.Markup));

        ClickRowAction(cut, "Home menu", "Details");

        Dialogs.WaitForAssertion(() => Assert.Contains("Home menu", Dialogs.Find("table").TextContent));
        Assert.Contains("5", Dialogs.Find("table").TextContent);
        // Only the chosen item's string and value-type properties become table rows, so its
        // submenus never appear and About's name doesn't show.
        Assert.DoesNotContain("About", Dialogs.Find("table").TextContent);
    }
}
