/*
 * Tests two controls through a shown form. The static Set methods of UStatusBar recolour the bar
 * and set its two labels, and its second label opens the full message. UPictureBox loads the image
 * at the address in its text box, reports a URLStatus, and raises SavePicture and DelPicture from
 * its buttons after any confirmation. MessageBoxAnswer closes the message boxes that appear, and
 * Ui.PumpUntil waits while loads finish. The last test holds back a local HTTP reply until the box
 * has been cleared.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Normevio.Controls;
using Xunit;

namespace Normevio.Tests
{
    public class StatusAndPictureTests
    {
        [Fact]
        public void StatusBarColoursAndLabelsAndOpensTheFullMessage()
        {
            var bar = new UStatusBar();
            using (Ui.Show(bar))
            using (var answer = new MessageBoxAnswer(DialogResult.OK))
            {
                string full = "Грешка при запис" + Environment.NewLine + "ред 2";
                // SetError is called on the type, not on bar, yet recolours the shown bar; the
                // second label keeps only the first line of the two-line message.
                UStatusBar.SetError(full);
                Assert.Equal(Color.Pink, bar.BackColor);
                Assert.Equal(new[] { "Грешка:", "Грешка при запис" }, new[] { bar.Items[0].Text, bar.Items[1].Text });
                // Clicking the message label opens a box, recorded as caption | text, whose text
                // holds the full message with both lines.
                bar.Items[1].PerformClick();
                Assert.Equal(new[] { "Описание на статуса на операцията: Грешка:|" + full }, answer.Messages);

                UStatusBar.SetSuccess();
                Assert.Equal(Color.Lime, bar.BackColor);
                Assert.Equal(new[] { "Успех:", "Операцията приключи успешно." }, new[] { bar.Items[0].Text, bar.Items[1].Text });
                // After SetSuccess the same click opens no box, so Messages still holds only the
                // error's entry.
                bar.Items[1].PerformClick();
                Assert.Single(answer.Messages);

                UStatusBar.SetInfo("i");
                Assert.Equal(Color.LightGreen, bar.BackColor);
                Assert.Equal("Информация:", bar.Items[0].Text);
                UStatusBar.SetSuccessWErrors("w");
                Assert.Equal(Color.Yellow, bar.BackColor);
                Assert.Equal("Успех с проблеми:", bar.Items[0].Text);
                // SetClear resets the colour to Transparent and empties the message label.
                UStatusBar.SetClear();
                Assert.Equal(Color.Transparent, bar.BackColor);
                Assert.Equal(new[] { "Резултат:", "" }, new[] { bar.Items[0].Text, bar.Items[1].Text });
            }
        }

        /// <summary>
        /// Searches children at any depth by Name and throws unless exactly one matches.
        /// </summary>
        private static T Find<T>(Control root, string name) where T : Control =>
            (T)root.Controls.Find(name, true).Single();

        [Fact]
        public void PictureBoxLoadsTheAddressAndSavesDeletesAndClears()
        {
            // A unique temporary PNG gives a real file address to load; the finally block deletes
            // it.
            string file = Path.Combine(Path.GetTempPath(), "normevio-test-" + Guid.NewGuid() + ".png");
            using (var bmp = new Bitmap(4, 4)) { bmp.Save(file); }
            var box = new UPictureBox();
            int saved = 0, deleted = 0;
            box.SavePicture += (s, e) => saved++;
            box.DelPicture += (s, e) => deleted++;
            try
            {
                using (Ui.Show(box))
                {
                    var address = Find<RichTextBox>(box, "rtb");
                    var picture = Find<PictureBox>(box, "pb");
                    // Setting the address text starts the load; the status reaches Correct only
                    // while messages are pumped, and the field turns light green.
                    address.Text = new Uri(file).AbsoluteUri;
                    Assert.True(Ui.PumpUntil(() => box.UrlStatus == URLStatus.Correct));
                    Assert.Equal(Color.LightGreen, address.BackColor);
                    Assert.NotNull(picture.Image);

                    // With a correct address, saving raises SavePicture without asking.
                    Find<Button>(box, "btnSavePic").PerformClick();
                    Assert.Equal(1, saved);

                    // A missing file ends as Uncorrect with an error text; saving then asks first,
                    // and only Yes raises SavePicture.
                    box.Url = new Uri(file + ".missing").AbsoluteUri;
                    Assert.True(Ui.PumpUntil(() => box.UrlStatus == URLStatus.Uncorrect));
                    Assert.Equal(Color.LightPink, address.BackColor);
                    Assert.NotEmpty(box.Error);
                    using (var answer = new MessageBoxAnswer(DialogResult.No))
                    {
                        Find<Button>(box, "btnSavePic").PerformClick();
                        Assert.Single(answer.Messages);
                        Assert.Equal(1, saved);
                    }
                    using (new MessageBoxAnswer(DialogResult.Yes))
                    {
                        Find<Button>(box, "btnSavePic").PerformClick();
                        Assert.Equal(2, saved);
                    }

                    // Delete asks for confirmation: No leaves DelPicture unraised, and Yes raises
                    // it and clears the address back to Empty.
                    using (new MessageBoxAnswer(DialogResult.No))
                    {
                        Find<Button>(box, "btnDelPic").PerformClick();
                        Assert.Equal(0, deleted);
                    }
                    using (new MessageBoxAnswer(DialogResult.Yes))
                    {
                        Find<Button>(box, "btnDelPic").PerformClick();
                        Assert.Equal(1, deleted);
                        Assert.Equal("", box.Url);
                        Assert.Equal(URLStatus.Empty, box.UrlStatus);
                    }

                    // Text that is no URL is Uncorrect without any pumping; a right click in the
                    // address field clears it to Empty.
                    box.Url = "не е адрес";
                    Assert.Equal(URLStatus.Uncorrect, box.UrlStatus);
                    // OnMouseClick is protected, so it is called through reflection with a
                    // right-button click.
                    Ui.Protected(address, "OnMouseClick", new MouseEventArgs(MouseButtons.Right, 1, 2, 2, 0));
                    Assert.Equal("", box.Url);
                    Assert.Equal(URLStatus.Empty, box.UrlStatus);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void PictureBoxClearedWhileLoadingStaysEmpty()
        {
            // Port 0 lets the system choose a free port, and stopping at once frees it for
            // HttpListener.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            string address = $"http://localhost:{((IPEndPoint)port.LocalEndpoint).Port}/";
            port.Stop();
            var server = new HttpListener();
            server.Prefixes.Add(address);
            server.Start();
            ManualResetEventSlim asked = new ManualResetEventSlim(), answer = new ManualResetEventSlim(), served = new ManualResetEventSlim();
            // The thread serves one request, sets asked when it arrives and holds the reply until
            // answer is set, so the box can be cleared while its load is pending.
            new Thread(() =>
            {
                try
                {
                    var request = server.GetContext();
                    asked.Set();
                    answer.Wait();
                    using (var bmp = new Bitmap(4, 4)) { bmp.Save(request.Response.OutputStream, System.Drawing.Imaging.ImageFormat.Png); }
                    request.Response.Close();
                }
                catch (Exception) { } // the box may have dropped the connection
                // Set even when the reply fails, so the test's wait ends either way.
                served.Set();
            }) { IsBackground = true }.Start();
            var box = new UPictureBox();
            using (server)
            using (Ui.Show(box))
            {
                box.Url = address + "a.png";
                Assert.True(Ui.PumpUntil(() => asked.IsSet));
                // The box is cleared while the request waits, and only then is the reply released.
                Ui.Protected(Find<RichTextBox>(box, "rtb"), "OnMouseClick", new MouseEventArgs(MouseButtons.Right, 1, 2, 2, 0));
                answer.Set();
                Ui.PumpUntil(() => served.IsSet);
                // Gives a late completion up to a second to change the status; the test passes
                // only if the finished load put neither a status nor an image back.
                Ui.PumpUntil(() => box.UrlStatus != URLStatus.Empty, 1000);
                Assert.Equal(URLStatus.Empty, box.UrlStatus);
                Assert.Null(Find<PictureBox>(box, "pb").Image);
            }
        }
    }
}
