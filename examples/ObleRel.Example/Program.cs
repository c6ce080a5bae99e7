using System;
using ObleRel.Data.Model;
using ObleRel.Domain.XmlRepository;
using ObleRel.Modules.Settings;
using ObleRel.Shared;
using ObleRel.Shared.Helper;
using ObleRel.Shared.Infrastructure;

// Wires the data layer as a calling program does, adds the customer named on the command line
// and lists the customers in the store.
var paths = Paths.Instance;
var globalConfig = paths.FileExistPath(paths.GlobalSettingsPath)
    ? Serialization.Deserialize<GlobalConfig>(paths.GlobalSettingsPath)
    : new GlobalConfig();
var repositories = new XmlRepositories(paths, new CSCrypto(globalConfig));

var customers = repositories.CustomerRepository;
if (args.Length > 0)
{
    customers.Add(new CustomerModel { Name = args[0], IsCustomer = true });
    customers.SaveChanges();
}
foreach (var customer in customers.Collection)
{
    Console.WriteLine($"{customer.Id}: {customer.Name}");
}
