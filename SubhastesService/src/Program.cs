/*
 * Console host for ServeiSubhastes: it opens a ServiceHost, prints the first base address, keeps
 * the service listening until Enter is pressed, then closes it; the using block disposes the host
 * even if Open throws.
 */
using System;
using System.ServiceModel;

namespace SubhastesService
{
    //Consola que allotja el servei amb la configuració de App.config
    class Program
    {
        static void Main(string[] args)
        {
            using (ServiceHost host = new ServiceHost(typeof(ServeiSubhastes)))
            {
                host.Open();
                Console.Out.WriteLine("Servei escoltant a " + host.BaseAddresses[0]);
                Console.Out.WriteLine("Premeu Enter per aturar-lo");
                Console.ReadLine();
                host.Close();
            }
        }
    }
}
