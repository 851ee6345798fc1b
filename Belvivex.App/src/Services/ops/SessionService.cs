using Belvivex.App.Dtos;
using Belvivex.Core.Data;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Services.ops
{
    /// <summary>Writes data of the signed-in session back to the database.</summary>
    internal class SessionService
    {
        private readonly DBContext _context;

        public SessionService(DBContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Stores the national code of the person linked to the session's user; a person without an
        /// economic code gets the national code as economic code too (individuals use it as both).
        /// </summary>
        public async Task UpdateNationalCodeAndEconomicCodesForPersonAsync(UserSession session, string nationalCode)
        {
            if (session?.Person == null || session.Person.Id <= 0 || string.IsNullOrWhiteSpace(nationalCode))
                return;

            var person = await _context.Persons.FirstOrDefaultAsync(p => p.Id == session.Person.Id);
            if (person == null)
                return;

            person.NationalCode = nationalCode.Trim();
            if (string.IsNullOrWhiteSpace(person.EconomicCode))
                person.EconomicCode = nationalCode.Trim();
            await _context.SaveChangesAsync();
            session.Person.TaxCode = person.NationalCode;
        }
    }
}
