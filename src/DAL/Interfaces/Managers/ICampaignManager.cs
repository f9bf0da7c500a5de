/*
 * Declares storage for campaigns: listing, lookup by uid or id, saves, updates and uid-to-local-id
 * lookup.
 */
using Evvavex.Core.Domain;
using System.Linq;

namespace Evvavex.Core.DAL.Interfaces.Managers
{
    public interface ICampaignManager
    {
        IQueryable<campaign> GetAll();
        campaign GetByCampaignId(string campId);
        campaign GetById(int id);
        void Save(campaign item);
        void SaveAll(IQueryable<campaign> items);
        void Update(campaign item);
        long getCampIdByCampUID(string campUId);
    }
}
