/*
 * Sales-channel read and write shapes. A channel has a code, a type, an optional default price
 * list and a list of price-list mappings, each of which may be tied to an order type. Create and
 * update requests have identical fields. Mappings in requests carry only the order type and price
 * list, while the read shape adds ids, names and an active flag.
 */
using System;
using System.Collections.Generic;
using WelbeRa.Shared.Contracts.Enums.POS;

namespace WelbeRa.Shared.Models.POS.SalesChannels;

public class SalesChannelDto
{
    public Guid Id { get; set; }
    public string Code { get; set; }
    public string Name { get; set; }
    public SalesChannelType Type { get; set; }
    /// <summary>
    /// Nullable, so a channel may have no default price list; DefaultPriceListName is declared
    /// nullable alongside it.
    /// </summary>
    public Guid? DefaultPriceListId { get; set; }
    public string? DefaultPriceListName { get; set; }
    public List<SalesChannelPriceListMapDto> PriceListMaps { get; set; } = new();
    public OrderType? DefaultOrderType { get; set; }
    public OrderSource? MappedOrderSource { get; set; }
    public bool IsActive { get; set; }
}

public class SalesChannelPriceListMapDto
{
    public Guid Id { get; set; }
    /// <summary>
    /// Nullable, so a mapping may carry no order type. Nothing here prevents two mappings with the
    /// same order type.
    /// </summary>
    public OrderType? OrderType { get; set; }
    public Guid PriceListId { get; set; }
    public string PriceListName { get; set; }
    public bool IsActive { get; set; }
}

public class CreateSalesChannelRequest
{
    public string Code { get; set; }
    public string Name { get; set; }
    public SalesChannelType Type { get; set; }
    public Guid? DefaultPriceListId { get; set; }
    public List<SalesChannelPriceListMapRequest> PriceListMaps { get; set; } = new();
    public OrderType? DefaultOrderType { get; set; }
    public OrderSource? MappedOrderSource { get; set; }
    public bool IsActive { get; set; } = true;
}

public class UpdateSalesChannelRequest
{
    public string Code { get; set; }
    public string Name { get; set; }
    public SalesChannelType Type { get; set; }
    public Guid? DefaultPriceListId { get; set; }
    public List<SalesChannelPriceListMapRequest> PriceListMaps { get; set; } = new();
    public OrderType? DefaultOrderType { get; set; }
    public OrderSource? MappedOrderSource { get; set; }
    /// <summary>
    /// Like the create request, this defaults to true, so a client that leaves it unset sends an
    /// active channel rather than keeping the channel's current state.
    /// </summary>
    public bool IsActive { get; set; } = true;
}

public class SalesChannelPriceListMapRequest
{
    public OrderType? OrderType { get; set; }
    public Guid PriceListId { get; set; }
}
