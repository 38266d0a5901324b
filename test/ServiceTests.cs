/*
 * Checks a menu item service through members inherited from PageTest: each test seeds items by
 * name, then asserts on what listing, create or update calls return or throw.
 */
using EasyAbp.Abp.DynamicMenu.MenuItems.Dtos;

namespace Tests;

public class ServiceTests : PageTest
{
    [Fact]
    public async Task ListFiltersByParentSortsByOrderAndPages()
    {
        Seed("C", order: 3);
        Seed("A", order: 1);
        Seed("B", order: 2);
        // A1 sits under A, so the top-level total stays 3 and A1 shows up nested in A's MenuItems.
        Seed("A1", "A");

        var top = await Service.GetListAsync(new GetMenuItemListInput { MaxResultCount = 2, Sorting = "Order" });
        // Descending order gives C, B, A; skipping two leaves only A.
        var rest = await Service.GetListAsync(new GetMenuItemListInput { SkipCount = 2, MaxResultCount = 2, Sorting = "Order desc" });
        var under = await Service.GetListAsync(new GetMenuItemListInput { ParentName = "A", MaxResultCount = 10 });

        Assert.Equal(new[] { "A", "B" }, top.Items.Select(x => x.Name));
        Assert.Equal(3, top.TotalCount);
        Assert.Equal(new[] { "A" }, rest.Items.Select(x => x.Name));
        Assert.Equal("A1", top.Items[0].MenuItems.Single().Name);
        Assert.Equal(new[] { "A1" }, under.Items.Select(x => x.Name));
    }

    [Fact]
    public async Task CreateRefusesAnEmptyOrTakenNameAndUpdateAnUnknownOne()
    {
        Seed("A");

        await Assert.ThrowsAsync<ArgumentException>(() => Service.CreateAsync(new CreateMenuItemDto { Name = " " }));
        await Assert.ThrowsAsync<InvalidOperationException>(() => Service.CreateAsync(new CreateMenuItemDto { Name = "A" }));
        await Assert.ThrowsAsync<KeyNotFoundException>(() => Service.UpdateAsync(new MenuItemKey { Name = "B" }, new UpdateMenuItemDto()));
        // A parent naming the item itself must be refused.
        await Assert.ThrowsAsync<InvalidOperationException>(() => Service.UpdateAsync(new MenuItemKey { Name = "A" }, new UpdateMenuItemDto { ParentName = "A" }));
        // Only the seeded A remains, so no failed call added an item.
        Assert.Single(await Service.GetMenuItemsAsync());
    }
}
