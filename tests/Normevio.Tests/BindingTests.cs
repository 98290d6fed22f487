using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Equin.ApplicationFramework;
using Normevio.Controls;
using Normevio.Instruments;
using Xunit;

namespace Normevio.Tests
{
    public class Article : IChangeable, INotifyPropertyChanged
    {
        private string name;
        public string Name { get => name; set { name = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Name))); } }
        public int Count { get; set; }
        public decimal Price { get; set; }
        public bool Active { get; set; }
        public bool IsChanged { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;
        public override string ToString() => name;
    }

    public class ArticleOnOffer : Article { }

    /// <summary>An item of a view, as the BindingListView library's ObjectView is.</summary>
    public class ArticleView : IToObject
    {
        public ArticleView(Article a) { Object = a; }
        public Article Object { get; }
        object IToObject.ToObject => Object;
    }

    public class BindingTests
    {
        [Fact]
        public void BoundEditsReachTheObjectAndMarkItChanged()
        {
            Ui.EnUs();
            var article = new Article { Name = "болт", Count = 1200 };
            var bs = new BindingSource { DataSource = new BindingList<Article> { article } };
            var box = new UTextBox { uType = FieldType.Int32 };
            box.DataBindings.Add("Text", bs, "Count");
            var check = new UCheckBox();
            check.DataBindings.Add("Checked", bs, "Active");
            var next = new TextBox();
            using (Ui.Show(box, check, next))
            {
                Assert.Equal("1,200", box.Text);
                Ui.Type(box, "1234");
                Ui.Focus(next);
                Assert.Equal(1234, article.Count);
                Assert.Equal("1,234", box.Text);
                Assert.True(article.IsChanged);

                Assert.True(bs.SetIsChanged(false));
                Ui.Focus(check);
                check.Checked = true;
                Ui.Focus(next);
                Assert.True(article.Active);
                Assert.True(bs.GetIsChanged());

                article.Count = 9;
                box.ResetBindingValue();
                Assert.Equal("9", box.Text);
            }
            Assert.True(check.IsDisposed);
        }

        [Fact]
        public void BoundDecimalShownWithGroupSeparatorsIsWrittenBack()
        {
            Ui.EnUs();
            var article = new Article { Price = 1234.5m };
            var box = new UTextBox { uType = FieldType.Decimal, uDigs = Digits.D2 };
            box.DataBindings.Add("Text", new BindingSource { DataSource = new List<Article> { article } }, "Price");
            var next = new TextBox();
            using (Ui.Show(box, next))
            {
                Assert.Equal("1,234.50", box.Text);
                Ui.Type(box, "2345.6");
                Ui.Focus(next);
                Assert.Equal(2345.6m, article.Price);
                Assert.Equal("2,345.60", box.Text);
            }
        }

        [Fact]
        public void WrappedObjectsAreMarkedThroughTheWrapper()
        {
            var article = new Article();
            var bs = new BindingSource { DataSource = new List<ArticleView> { new ArticleView(article) } };
            Assert.True(bs.SetIsChanged(true));
            Assert.True(article.IsChanged && bs.GetIsChanged());

            Assert.True(((object)new ArticleView(article)).SetIsChanged(false));
            Assert.False(article.IsChanged);
            Assert.False(((object)"текст").SetIsChanged(true));
            Assert.False(new BindingSource { DataSource = new List<string> { "x" } }.SetIsChanged(true));
            Assert.Throws<NormevioLibException>(() => ((object)null).SetIsChanged(true));
        }

        [Fact]
        public void UBindingSourceReturnsAddedChangedAndDeletedItems()
        {
            var rows = new BindingList<Article>();
            foreach (var n in new[] { "a", "b", "c", "d" }) { rows.Add(new Article { Name = n }); }
            var bs = new UBindingSource();
            bs.DataSource = rows;
            Assert.Empty(bs.GetModifiedObjects<Article>());

            rows[1].Name = "b2";
            var e = new ArticleOnOffer { Name = "e" };
            bs.Add(e);
            var c = rows[2];
            bs.Remove(c);
            rows[0].Name = "a2";
            rows[0].Name = "a3";
            Assert.Equal(new[] { "b2", "e", "c", "a3" }, bs.GetModifiedObjects<Article>().ConvertAll(a => a.Name));

            bs.DataSource = rows;
            Assert.Empty(bs.GetModifiedObjects<Article>());
        }

        [Fact]
        public void UBindingSourceRecordsTheRemovedLastRowAndUnwrapsViews()
        {
            var a = new Article { Name = "a" };
            var b = new ArticleOnOffer { Name = "b" };
            var views = new BindingList<ArticleView> { new ArticleView(a), new ArticleView(b) };
            var bs = new UBindingSource();
            bs.DataSource = views;
            views.RemoveAt(1);
            Assert.Equal(new[] { b }, bs.GetModifiedObjects<Article>());
            Assert.Throws<NormevioLibException>(() => bs.GetModifiedObjects<string>());

            var plain = new UBindingSource();
            plain.DataSource = new BindingList<string> { "x" };
            plain.Add("y");
            Assert.Throws<NormevioLibException>(() => plain.GetModifiedObjects<Article>());
        }
    }
}
