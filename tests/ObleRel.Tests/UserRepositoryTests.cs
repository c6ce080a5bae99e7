/*
 * Tests that users saved through XmlRepositories go to Users.xml in the app folder as encrypted
 * XML. It also checks that a second repository set on the same folder reads them back, and that
 * updates and deletes persist.
 */
using System.IO;
using System.Linq;
using ObleRel.Data.Model;
using Xunit;

namespace ObleRel.Tests
{
    public class UserRepositoryTests : StoreTest
    {
        [Fact]
        public void UsersAreEncryptedOnDiskAndReadBackByANewStore()
        {
            var users = repositories.UserRepository;
            var admin = new UserModel { Name = "adminuser", Password = "pw1", FirstName = "Ada", LastName = "Lovelace", IsAdministrator = true, CanIssueInvoice = true };
            var clerk = new UserModel { Name = "clerkuser", Password = "pw2", FirstName = "Carl", LastName = "Clerk" };
            users.Add(admin);
            users.Add(clerk);
            users.SaveChanges();

            var onDisk = File.ReadAllText(Path.Combine(paths.AppFullPath, "Users.xml"));
            Assert.Contains("EncryptedData", onDisk);
            Assert.DoesNotContain("adminuser", onDisk);
            Assert.DoesNotContain("clerkuser", onDisk);

            // NewRepositories reads the global config back from disk, so a successful read shows
            // that the saved key decrypts the file.
            var reread = NewRepositories().UserRepository;
            var stored = reread.Collection.ToList();
            // Ids are given in the order of adding, starting at 1.
            Assert.Equal(new[] { (1, "adminuser", true, true), (2, "clerkuser", false, false) },
                stored.Select(u => (u.Id, u.Name, u.IsAdministrator, u.CanIssueInvoice)));

            stored[0].LastName = "King";
            stored[0].HasAccessToExpenses = true;
            stored[0].FirstName = null;
            reread.Update(stored[0]);
            reread.Delete(stored[1]);
            reread.SaveChanges();
            var last = NewRepositories().UserRepository.Collection.Single();
            // A FirstName set to null reads back as an empty string, and an unset CanAddProducts
            // reads back as false.
            Assert.Equal(("adminuser", "", "King", true, false), (last.Name, last.FirstName, last.LastName, last.HasAccessToExpenses, last.CanAddProducts));
        }
    }
}
