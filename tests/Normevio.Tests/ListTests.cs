using System.Collections.Generic;
using System.Linq;
using Normevio.Controls;
using Xunit;

namespace Normevio.Tests
{
    public abstract class StockBase { }

    public class Stock : StockBase, ISaveable, IChangeable
    {
        public string Error;
        public int Saves;
        public bool IsChanged { get; set; }
        public string Save() { Saves++; return Error; }
    }

    public class StockMove : StockBase { }

    public abstract class OrderBase { }
    public class Order : OrderBase, ISaveable { public string Error; public string Save() => Error; }
    public class OrderLine : OrderBase { }

    public class ListTests
    {
        [Fact]
        public void SavingAListMakesListsOfTheSameBaseTypeReload()
        {
            var changed = new Stock { IsChanged = true };
            var same = new Stock();
            var stock = new UList<Stock> { changed, same };
            var moves = new UList<StockMove>();
            Assert.False(moves.MustReload);

            Assert.True(stock.Save(out string error));
            Assert.Equal("", error);
            Assert.Equal((1, 0), (changed.Saves, same.Saves));
            Assert.True(moves.MustReload);
            Assert.False(stock.MustReload);
            Assert.Equal(stock.Version, VersionsDict.GetTypeVersion(typeof(StockBase)));
            Assert.Equal(stock.Version, new StockMove().GetTypeVersion());

            moves.UpdateToLatestVersion();
            Assert.False(moves.MustReload);
            new Stock().UpdateTypeVersion();
            VersionsDict.UpdateBaseTypeVersion(typeof(StockMove));
            VersionsDict.UpdateTypeVersion(typeof(StockBase));
            Assert.Equal(stock.Version, moves.Version);
            Assert.True(moves.MustReload);
            Assert.Equal(0, VersionsDict.GetTypeVersion(typeof(string)));
        }

        [Fact]
        public void AnyFailedSaveIsReportedAndKeepsTheVersion()
        {
            var lines = new UList<OrderLine>();
            var orders = new UList<Order> { new Order(), new Order { Error = "няма връзка" } };
            Assert.False(orders.Save(out string error));
            Assert.Equal("няма връзка", error.Trim());
            Assert.False(lines.MustReload);

            Assert.True(new UList<Stock> { new Stock() }.Save(out error));
            Assert.Equal("", error);
            var failing = new UList<Order> { new Order { Error = "a" }, new Order { Error = "b" } };
            Assert.False(failing.Save(out error));
            Assert.Equal(new[] { "a", "b" }, error.Trim().Split('\n', '\r').Where(l => l.Length > 0));
            Assert.False(lines.MustReload);

            Assert.True(new UList<OrderLine>().Save(out error));
            Assert.True(lines.MustReload);
            lines.MustReload = false;
            Assert.False(lines.MustReload);
            lines.MustReload = true;
            Assert.True(lines.MustReload);
        }
    }
}
