/*
 * Wraps one AppDBContext so the rest of the program reads and writes its entities through a single
 * object. Add and Delete only stage changes in the context's change tracker, and nothing reaches
 * the database until SaveChangesAsync runs, so callers stage first and save afterwards. Each read
 * builds a query from a DbSet, narrows it with Where, pulls related rows with Include and sorts
 * with OrderBy where a newest row or an ordered list is wanted. It then runs the query as an
 * array, or as the first match, which is null when nothing matches. A few methods count rows
 * instead, and two invoice helpers walk whole tables in memory to pick a complementary invoice
 * type or to detect a second invoice for a quote.
 */
using System;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace WelteLin.Models
{
    /// <summary>
    /// Implements IRepository on top of the context it is given, so tracked entities and staged
    /// changes are shared by every call made on the same instance.
    /// </summary>
    public class Repository:IRepository
    {
        /// <summary>
        /// Every query and staged change goes through this context. The repository neither creates
        /// nor disposes it, so its lifetime is set by whoever constructs the repository.
        /// </summary>
        private readonly AppDBContext _appDbContext;
        public Repository(AppDBContext appDbContext)
        {
            _appDbContext = appDbContext;
        }

        /// <summary>
        /// Marks the entity as Added in the context. EF Core also marks untracked entities
        /// reachable from it as Added. The insert only happens on the next SaveChangesAsync.
        /// </summary>
        public void Add<T>(T entity) where T : class
        {
            _appDbContext.Add(entity);

        }

        /// <summary>
        /// Marks the entity as Deleted, attaching it first if the context was not tracking it. The
        /// row is removed only when SaveChangesAsync runs.
        /// </summary>
        public void Delete<T>(T entity) where T : class
        {
            _appDbContext.Remove(entity);
        }

        /// <summary>
        /// Returns every progress description whose ProjectId equals id, each with its
        /// ConstructionPhoto navigation loaded. A project with no descriptions gives an empty
        /// array, not null.
        /// </summary>
        public async Task<SiteProgressDescription[]> GetConstructionProgress(int id)
        {
            IQueryable<SiteProgressDescription> query = _appDbContext.SiteProgressDescription.Include(c => c.ConstructionPhoto);
            query = query.Where(x => x.ProjectId == id);
            return await query.ToArrayAsync();
        }

        /// <summary>
        /// Looks up one description by its key without related photos; null when the id is unknown.
        /// </summary>
        public async Task<SiteProgressDescription> GetSiteProgressDescription(int SiteProgressDescriptionId)
        {
            IQueryable<SiteProgressDescription> query = _appDbContext.SiteProgressDescription;
            query = query.Where(x => x.SiteProgressDescriptionId == SiteProgressDescriptionId);
            return await query.FirstOrDefaultAsync();
        }

        /// <summary>
        /// Returns the photos attached to one progress description, matched on
        /// SiteProgressDescriptionId; empty when there are none.
        /// </summary>
        public async Task<ConstructionPhoto[]> GetConstructionPhotos(int DescriptionID)
        {
            IQueryable<ConstructionPhoto> query = _appDbContext.ConstructionPhoto;
            query = query.Where(x => x.SiteProgressDescriptionId == DescriptionID);
            return await query.ToArrayAsync();
        }


        /// <summary>
        /// Keeps documents whose expiry falls strictly before now plus 30 days, which includes
        /// documents that have already expired. With now at the first of a 31-day month, anything
        /// expiring before the last day of that month at the same hour is returned. Employee is
        /// loaded for each row.
        /// </summary>
        public async Task<EmployeeComplianceDoc[]> GetEmployeeDocsExpinMonth()
        {
            IQueryable<EmployeeComplianceDoc> query = _appDbContext.EmployeeComplianceDoc.Include(c => c.Employee);
            query = query.Where(x => x.EmployeeComplianceDocExpiryDate < DateTime.Now.AddDays(30));
            return await query.ToArrayAsync();
        }

        /// <summary>
        /// Expiry strictly after now. A document expiring at exactly the current instant is
        /// excluded here and also by GetEmployeeDocsExp, because both comparisons are strict.
        /// </summary>
        public async Task<EmployeeComplianceDoc[]> GetEmployeeDocsNotExp()
        {
            IQueryable<EmployeeComplianceDoc> query = _appDbContext.EmployeeComplianceDoc.Include(c => c.Employee);
            query = query.Where(x => x.EmployeeComplianceDocExpiryDate > DateTime.Now);
            return await query.ToArrayAsync();
        }

        /// <summary>
        /// Expiry strictly before now, with Employee loaded, so the result is the already-expired
        /// subset of GetEmployeeDocsExpinMonth.
        /// </summary>
        public async Task<EmployeeComplianceDoc[]> GetEmployeeDocsExp()
        {
            IQueryable<EmployeeComplianceDoc> query = _appDbContext.EmployeeComplianceDoc.Include(c => c.Employee);
            query = query.Where(x => x.EmployeeComplianceDocExpiryDate < DateTime.Now);
            return await query.ToArrayAsync();
        }

        /// <summary>
        /// Counts projects that match both the site type and the status. Count runs synchronously
        /// before the method returns, so the task handed back is already complete.
        /// </summary>
        public async Task<int> GetTotalStatusesSiteType(int siteTypeID , int projectStatusID)
        {
            IQueryable<Project> query =  _appDbContext.Project;
            query = query.Where(x => x.SiteTypeId == siteTypeID && x.ProjectStatusId == projectStatusID);
            var total = query.Count();
            return total;
        }

        /// <summary>
        /// Total number of project rows, counted synchronously.
        /// </summary>
        public async Task<int> GetProjectTotals()
        {
            var total =  _appDbContext.Project.Count();
            return total;
        }

        /// <summary>
        /// Counts projects whose ProjectStatusId is below 18. The result therefore depends on how
        /// status ids are numbered in the ProjectStatus table.
        /// </summary>
        public async Task<int> GetProjectTotalsInProgress()
        {
            IQueryable<Project> query = _appDbContext.Project;
            query = query.Where(x => x.ProjectStatusId <18);
            var total = query.Count();
            return total;
        }

        /// <summary>
        /// Counts projects whose ProjectStatusId is exactly 12.
        /// </summary>
        public async Task<int> GetTotalsSiteVisitsRequested( )
        {
            IQueryable<Project> query = _appDbContext.Project;
            query = query.Where(x => x.ProjectStatusId == 12 );
            var total = query.Count();
            return total;
        }

        /// <summary>
        /// Counts projects of one site type, whatever their status. Summed over a single status,
        /// the totals match GetTotalStatusesSiteType.
        /// </summary>
        public async Task<int> GetTotalsofSiteTypes(int id)
        {
            IQueryable<Project> query = _appDbContext.Project;
            query = query.Where(x => x.SiteTypeId == id);
            var total = query.Count();
            return total;
        }

        /// <summary>
        /// Finds the login whose UserEmail equals email and loads its Employee. If no login
        /// matches, the result is null, so callers must check before reading Employee.
        /// </summary>
        public async Task<UserLogin> GetUserDetails(string email)
        {
            IQueryable<UserLogin> query = _appDbContext.UserLogin;
            query = query.Where(x => x.UserEmail == email);
            query = query.Include(y => y.Employee);
            return await query.FirstOrDefaultAsync();
        }

        /// <summary>
        /// Same lookup as GetUserDetails but keyed on UserId. It also loads Employee, which
        /// GetUserDetailsAsync does not.
        /// </summary>
        public async Task<UserLogin> GetUserDetailsVerify(int id)
        {
            IQueryable<UserLogin> query = _appDbContext.UserLogin;
            query = query.Where(x => x.UserId == id);
            query = query.Include(y => y.Employee);
            return await query.FirstOrDefaultAsync();
        }

        /// <summary>
        /// Single compliance document by key; null when absent.
        /// </summary>
        public async Task<ComplianceDocument> GetComplianceDocumentAsync(int id)
        {
            IQueryable<ComplianceDocument> query = _appDbContext.ComplianceDocument;
            query = query.Where(x => x.ComplianceDocumentId == id);
            return await query.FirstOrDefaultAsync();
        }

        /// <summary>
        /// All compliance documents for one project; an empty array when the project has none.
        /// </summary>
        public async Task<ComplianceDocument[]> GetComplianceDocumentsAsync(int projectID)
        {
            IQueryable<ComplianceDocument> query = _appDbContext.ComplianceDocument;
            query = query.Where(x => x.ProjectId == projectID);
            return await query.ToArrayAsync();

        }

        /// <summary>
        /// Team allocations for one project, each with its Team loaded, so callers can read team
        /// details without a second query.
        /// </summary>
        public async Task<TeamConstructionSite[]> GetAllocatedTeamsAsync(int projectID)
        {
            IQueryable<TeamConstructionSite> query = _appDbContext.TeamConstructionSite;
            query = query.Where(x => x.ProjectId == projectID);
            query = query.Include(x => x.Team);
            return await query.ToArrayAsync();
        }

        /// <summary>
        /// Every allocation row in the table, with no filter and no related data loaded.
        /// </summary>
        public async Task<TeamConstructionSite[]>  GetAllConstructionTeamsAsync()
        {
            IQueryable<TeamConstructionSite> query = _appDbContext.TeamConstructionSite;
            return await query.ToArrayAsync();

        }

        /// <summary>
        /// Finds the allocation row linking one team to one project; null when that pairing does
        /// not exist. Both arguments are nullable and are compared as given.
        /// </summary>
        public async Task<TeamConstructionSite> GetConstructionTeam(int? teamID, int? projectID)
        {
            IQueryable<TeamConstructionSite> query = _appDbContext.TeamConstructionSite;
            query = query.Where(x => x.ProjectId == projectID && x.TeamId == teamID);
            return await query.FirstOrDefaultAsync();


        }

        /// <summary>
        /// Every radio frequency report, unfiltered and unordered.
        /// </summary>
        public async Task<RadioFrequencyReport[]> GetAllRadioFrequencyReportsAsync()
        {
            IQueryable<RadioFrequencyReport> query = _appDbContext.RadioFrequencyReport;
            return await query.ToArrayAsync();
        }



        /// <summary>
        /// The argument is matched against ProjectId, not against the report key. Sorting by
        /// RadioFrequencyReportId descending makes the first row the one with the highest id. For
        /// example, if a project has reports 3 and 7, report 7 is returned.
        /// </summary>
        public async Task<RadioFrequencyReport> GetRadioFrequencyReportAsync(int RadioFrequencyID)
        {
            IQueryable<RadioFrequencyReport> query = _appDbContext.RadioFrequencyReport;
            query = query.Where(x => x.ProjectId == RadioFrequencyID).OrderByDescending(x => x.RadioFrequencyReportId);
            return await query.FirstOrDefaultAsync();
        }

        /// <summary>
        /// Employee types sorted A to Z by description.
        /// </summary>
        public async Task<EmployeeType[]> GetAllEmployeeTypesAsync()
        {
            IQueryable<EmployeeType>  query = _appDbContext.EmployeeType;
            query = query.OrderBy(x => x.EmpTypeDescription);
            return await query.ToArrayAsync();
         
        }

        /// <summary>
        /// One employee type by EmpTypeId; null if missing.
        /// </summary>
        public async Task<EmployeeType> GetEmployeeTypeAsync(int EmployeeTypeID)
        {
            IQueryable<EmployeeType> query = _appDbContext.EmployeeType;
            query = query.Where(x => x.EmpTypeId == EmployeeTypeID);

            return await query.FirstOrDefaultAsync();
        }

        /// <summary>
        /// All employees with their EmpType loaded, unordered.
        /// </summary>
        public async Task<Employee[]> GetAllEmployeesAsync()
        {
            IQueryable<Employee> query = _appDbContext.Employee.Include(c => c.EmpType);
            return await query.ToArrayAsync();

        }

        /// <summary>
        /// One employee by key without related data; see GetAllEmployeeDetails for the variant that
        /// loads EmpType.
        /// </summary>
        public async Task<Employee> GetEmployeeAsync(int EmployeeID)
        {
            IQueryable<Employee> query = _appDbContext.Employee;
            query = query.Where(x => x.EmployeeId == EmployeeID);
            return await query.FirstOrDefaultAsync();
        }

        /// <summary>
        /// Same lookup as GetEmployeeAsync, but EmpType is loaded too.
        /// </summary>
        public async Task<Employee> GetAllEmployeeDetails(int EmployeeID)
        {
            IQueryable<Employee> query = _appDbContext.Employee.Include(c => c.EmpType);
            query = query.Where(x => x.EmployeeId == EmployeeID);
            return await query.FirstOrDefaultAsync();
        }

        /// <summary>
        /// Returns the first employee whose type description equals empType exactly. The query has
        /// no ordering, so when several employees share that type, which one comes back is not
        /// fixed.
        /// </summary>
        public async Task<Employee> GetEmployeeEmailDetails(string empType)
        {
            IQueryable<Employee> query = _appDbContext.Employee.Include(c => c.EmpType);
           query = query.Where(x => x.EmpType.EmpTypeDescription == empType);
            return await query.FirstOrDefaultAsync();
        }

        /// <summary>
        /// Every employee whose type description equals empType, each with EmpType loaded.
        /// </summary>
        public async Task<Employee[]> GetAllEmployeeEmailDetails(string empType)
        {
            IQueryable<Employee> query = _appDbContext.Employee.Include(c => c.EmpType);
            query = query.Where(x => x.EmpType.EmpTypeDescription == empType);
            return await query.ToArrayAsync();
        }

        /// <summary>
        /// All employee-skill link rows, with no filter and no Skill loaded.
        /// </summary>
        public async Task<EmployeeSkill[]> GetAllEmployeeSkills()
        {
            IQueryable<EmployeeSkill> query = _appDbContext.EmployeeSkill;
            return await query.ToArrayAsync();

        }

        /// <summary>
        /// Skill links for one employee, each with its Skill loaded so the description is
        /// available.
        /// </summary>
        public async Task<EmployeeSkill[]> GetEmployeeSkills(int EmployeeID)
        {
            IQueryable<EmployeeSkill> query = _appDbContext.EmployeeSkill.Include(x => x.Skill);
            query = query.Where(x => x.EmployeeId == EmployeeID);
            return await query.ToArrayAsync();
        }

        /// <summary>
        /// All site types, unordered.
        /// </summary>
        public async Task<SiteType[]> GetAllSiteTypesAsync()
        {
            IQueryable<SiteType> query = _appDbContext.SiteType;
            return await query.ToArrayAsync();
        }

        /// <summary>
        /// One site type by key; null when not found.
        /// </summary>
        public async Task<SiteType> GetSiteTypeAsync(int SiteTypeID)
        {
            IQueryable<SiteType> query = _appDbContext.SiteType;
            query = query.Where(x => x.SiteTypeId == SiteTypeID);
            return await query.FirstOrDefaultAsync();
        }

        /// <summary>
        /// All project statuses, unordered.
        /// </summary>
        public async Task<ProjectStatus[]> GetAllProjectStatuses()
        {
            IQueryable<ProjectStatus> query = _appDbContext.ProjectStatus;
            return await query.ToArrayAsync();

        }

        /// <summary>
        /// One project status by key; null when not found.
        /// </summary>
        public async Task<ProjectStatus> GetAnProjectStatus(int ProjectStatusID)
        {
            IQueryable<ProjectStatus> query = _appDbContext.ProjectStatus;
            query = query.Where(x => x.ProjectStatusId == ProjectStatusID);
            return await query.FirstOrDefaultAsync();
        }

        /// <summary>
        /// All package types, unordered.
        /// </summary>
        public async Task<PackageType[]> GetAllPackageTypes()
        {
            IQueryable<PackageType> query = _appDbContext.PackageType;
            return await query.ToArrayAsync();    
        }

        /// <summary>
        /// One package type by key; null when not found.
        /// </summary>
        public async Task<PackageType> GetPackageType(int PackageTypeID)
        {
            IQueryable<PackageType> query = _appDbContext.PackageType;
            query = query.Where(x => x.PackageTypeId == PackageTypeID);
            return await query.FirstOrDefaultAsync();

        }

        /// <summary>
        /// Unit types sorted by UnitName in descending order, so Z comes before A.
        /// </summary>
        public async Task<UnitType[]> GetAllUnitTypes()
        {
            IQueryable<UnitType> query = _appDbContext.UnitType;
            query = query.OrderByDescending(x => x.UnitName);
            return await query.ToArrayAsync();

        }

        /// <summary>
        /// One unit type by key; null when not found.
        /// </summary>
        public async Task<UnitType> GetUnitType(int UnitTypeID)
        {
            IQueryable<UnitType> query = _appDbContext.UnitType;
            query = query.Where(x => x.UnitTypeId == UnitTypeID);
            return await query.FirstOrDefaultAsync();

        }

        /// <summary>
        /// All line items with UnitType, PackageType and SiteType loaded. Each Include adds a join,
        /// so this is heavier than a bare read.
        /// </summary>
        public async Task<LineItem[]> GetAllLineItemsAsync()
        {
            IQueryable<LineItem> query = _appDbContext.LineItem.Include(c => c.UnitType);
            query = query.Include(c => c.PackageType);
            query = query.Include(c => c.SiteType);
            return await query.ToArrayAsync();
        }

        /// <summary>
        /// One line item with its Price navigation loaded; null if the id is unknown.
        /// </summary>
        public async Task<LineItem> GetLineItemAsync(int LineItemID)
        {
            IQueryable<LineItem> query = _appDbContext.LineItem.Include(x => x.Price);
            query = query.Where(x => x.LineItemId == LineItemID);
            return await query.FirstOrDefaultAsync();

        }

        /// <summary>
        /// Of the price rows for a line item, returns the one with the latest PriceSetDate. For
        /// example, rows dated in January and in March give the March price. It is null when the
        /// item has no prices.
        /// </summary>
        public async Task<Price> GetLineItemPriceAsync(int LineItemID)
        {
            IQueryable<Price> query = _appDbContext.Price;
            query = query.Where(x => x.LineItemId == LineItemID);
            query = query.OrderByDescending(x => x.PriceSetDate);

            return await query.FirstOrDefaultAsync();
        }

        /// <summary>
        /// Reads every row of the GetLineItemPrices set as it stands, with no filter or ordering.
        /// </summary>
        public async Task<GetLineItemPrices[]> GetAllLineItemPrices()
        {
            IQueryable<GetLineItemPrices> query = _appDbContext.GetLineItemPrices;           
            return await query.ToArrayAsync();
        }

        /// <summary>
        /// Keeps rows whose SiteTypeName and PackageTypeName both equal the arguments exactly, then
        /// sorts by PriceSetDate newest first. Where several rows share a line item, the
        /// latest-dated one therefore comes first.
        /// </summary>
        public async Task<GetLineItemPrices[]> GetSiteTypeLineItems(string SiteTypeName, string packageManagement)
        {
            IQueryable<GetLineItemPrices> query = _appDbContext.GetLineItemPrices;
            query = query.Where(x => x.SiteTypeName == SiteTypeName);
            query = query.Where(x => x.PackageTypeName == packageManagement);
            query = query.OrderByDescending(x => x.PriceSetDate);
            return await query.ToArrayAsync();
        }

        /// <summary>
        /// Every price row for every line item.
        /// </summary>
        public async Task<Price[]> GetAllPricesAsync()
        {
            IQueryable<Price> query = _appDbContext.Price;
            return await query.ToArrayAsync();
        }

        /// <summary>
        /// Returns a price row for the line item with no ordering. Unlike GetLineItemPriceAsync, it
        /// does not pick the latest PriceSetDate when several exist.
        /// </summary>
        public async Task<Price> GetPriceAsync(int LineItemID)
        {
            IQueryable<Price> query = _appDbContext.Price;
            query = query.Where(x => x.LineItemId == LineItemID);

            return await query.FirstOrDefaultAsync();
        }

        /// <summary>
        /// All drawing types, unordered.
        /// </summary>
        public async Task<DrawingType[]> GetAllDrawingTypesAsync()
        {
            IQueryable<DrawingType> query = _appDbContext.DrawingType;
            return await query.ToArrayAsync();
        }

        /// <summary>
        /// One drawing type by key; null when not found.
        /// </summary>
        public async Task<DrawingType> GetDrawingTypeAsync(int DrawingTypeID)
        {
            IQueryable<DrawingType> query = _appDbContext.DrawingType;
            query = query.Where(x => x.DrawingTypeId == DrawingTypeID);
            return await query.FirstOrDefaultAsync();
        }

        /// <summary>
        /// All invoice types, unordered.
        /// </summary>
        public async Task<InvoiceType[]> GetAllInvoiceTypesAsync()
        {
            IQueryable<InvoiceType> query = _appDbContext.InvoiceType;
            return await query.ToArrayAsync();
        }

        /// <summary>
        /// One invoice type by key; null when not found.
        /// </summary>
        public async Task<InvoiceType> GetInvoiceType(int InvoiceTypeID)
        {
            IQueryable<InvoiceType> query = _appDbContext.InvoiceType;
            query = query.Where(x => x.InvoiceTypeId == InvoiceTypeID);
            return await query.FirstOrDefaultAsync();
        }

        /// <summary>
        /// Finds the invoice type whose description equals the given text exactly, for example
        /// "40". Null when no description matches.
        /// </summary>
        public async Task<InvoiceType> GetInvoiceTypeAmount(string claimAmount)
        {
            IQueryable<InvoiceType> query = _appDbContext.InvoiceType;
            query = query.Where(x => x.InvoiceTypeDescription == claimAmount);
            return await query.FirstOrDefaultAsync();
        }

        /// <summary>
        /// Treats each invoice type's description as a whole number and looks for the type that
        /// adds up to 100 with initialType. For example, with initial "40" and types "40" and "60",
        /// the second type is returned. With initial "50", a "50" type pairs with itself. If
        /// nothing sums to 100, initialType's own row is returned.
        /// </summary>
        public async Task<InvoiceType> GetRemainingInvoiceTypeAmount(InvoiceType initialType)
        {
            IQueryable<InvoiceType> query = _appDbContext.InvoiceType;
            // The same set is kept in a separate variable so that each iteration filters the full
            // table, not a query already narrowed by an earlier iteration.
            IQueryable<InvoiceType> allInvoiceTypes = _appDbContext.InvoiceType;
            int remainderAmount = 0;
            // int.Parse throws a FormatException if the description is not an integer string, and
            // a null initialType throws before any query runs.
            int initialAmount = int.Parse(initialType.InvoiceTypeDescription);

            // Enumerating the set loads every invoice type from the database into memory, one row
            // at a time.
            foreach (InvoiceType invType in allInvoiceTypes)
            {
                remainderAmount = int.Parse(invType.InvoiceTypeDescription);
                // The first type found that completes 100 wins, and break stops the scan. Types
                // later in the enumeration are never examined.
                if ((initialAmount + remainderAmount) == 100)
                {
                    query = allInvoiceTypes.Where(x => x.InvoiceTypeId == invType.InvoiceTypeId);
                    break;
                }
                else
                {
                    // When a type does not complete 100, the query is reset to initialType's own
                    // id. If the loop ends without a match, that fallback is what the final query
                    // returns.
                    query = allInvoiceTypes.Where(x => x.InvoiceTypeId == initialType.InvoiceTypeId);
                }
            }
            // Runs whichever filter was built last. If the table is empty, the loop never runs and
            // this becomes FirstOrDefault over an empty set, which gives null.
            return await query.FirstOrDefaultAsync();
        }

        /// <summary>
        /// Returns an invoice for the quote, or null when none exists. Callers can use the null to
        /// tell that no initial invoice has been raised yet.
        /// </summary>
        public async Task<Invoice> TestForInitialInvoice(int QuoteId)
        {
            IQueryable<Invoice> query = _appDbContext.Invoice;
            query = query.Where(x => x.ClientQuoteId == QuoteId);
            return await query.FirstOrDefaultAsync();
        }

        /// <summary>
        /// Scans every invoice in memory and counts how many share InitialInvoice's ClientQuoteId.
        /// A matching invoice is returned only when exactly two exist, so one, three or more give
        /// null. Passing null for InitialInvoice throws NullReferenceException on the first
        /// comparison.
        /// </summary>
        public async Task<Invoice> TestForFinalInvoice(Invoice InitialInvoice)
        {
            IQueryable<Invoice> query = _appDbContext.Invoice;
            IQueryable<Invoice> allInvoices = _appDbContext.Invoice;
            int counter = 0;

            // Enumerating the whole Invoice set loads all rows, not only those for this quote.
            foreach (Invoice inv in allInvoices)
            {
                if (inv.ClientQuoteId == InitialInvoice.ClientQuoteId)
                {
                    counter++;
                    // Each match adds the same predicate again. The resulting query still selects
                    // just the invoices for this quote.
                    query = query.Where(x => x.ClientQuoteId == InitialInvoice.ClientQuoteId);
                }
            }

            // With exactly two invoices, the query has no ordering, so which of the two
            // FirstOrDefault returns is decided by the database.
            if (counter == 2)
            {
                return await query.FirstOrDefaultAsync();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Every invoice row, unfiltered.
        /// </summary>
        public async Task<Invoice[]> GetAllInvoice()
        {
            IQueryable<Invoice> query = _appDbContext.Invoice;
            return await query.ToArrayAsync();
        }

        /// <summary>
        /// One invoice by its own key; null when missing.
        /// </summary>
        public async Task<Invoice> GetInvoiceForUpdate(int InvoiceId)
        {
            IQueryable<Invoice> query = _appDbContext.Invoice;
            query = query.Where(x => x.InvoiceId == InvoiceId);
            return await query.FirstOrDefaultAsync();
        }

        /// <summary>
        /// An invoice for the quote with no ordering or related data; null when the quote has none.
        /// </summary>
        public async Task<Invoice> GetInvoice(int QuoteId)
        {
            IQueryable<Invoice> query = _appDbContext.Invoice;
            query = query.Where(x => x.ClientQuoteId == QuoteId);
            return await query.FirstOrDefaultAsync();
        }

        /// <summary>
        /// An invoice for the quote with InvoiceType loaded. The query has no ordering, so when two
        /// invoices exist, either may come back; GetFinalInvoice picks by id.
        /// </summary>
        public async Task<Invoice> GetInitialInvoice(int QuoteId)
        {
            IQueryable<Invoice> query = _appDbContext.Invoice;
            query = query.Where(x => x.ClientQuoteId == QuoteId);
            query = query.Include(x => x.InvoiceType);
            return await query.FirstOrDefaultAsync();
        }

        public async Task<ProofOfPayment[]> GetAllProofOfPayments()
        {
            IQueryable<ProofOfPayment> query = _appDbContext.ProofOfPayment;
            return await query.ToArrayAsync();
        }

        public async Task<ProofOfPayment> GetProofOfPayment(int ProofOfPaymentId)
        {
            IQueryable<ProofOfPayment> query = _appDbContext.ProofOfPayment;
            query = query.Where(x => x.ProofOfPaymentId == ProofOfPaymentId);
            return await query.FirstOrDefaultAsync();
        }

        /// <summary>
        /// The purchase order recorded against the quote, or null if none has been stored.
        /// </summary>
        public async Task<ClientPurchaseOrder> GetConfirmedQuotePurchaseOrderAsync(int QuoteId)
        {
            IQueryable<ClientPurchaseOrder> query = _appDbContext.ClientPurchaseOrder;
            query = query.Where(x => x.ClientQuoteId == QuoteId);
            return await query.FirstOrDefaultAsync();

        }

        /// <summary>
        /// Sorts the quote's invoices by InvoiceId descending, so the most recently inserted one,
        /// by key, is returned with its InvoiceType. With a single invoice, this returns the same
        /// row as GetInitialInvoice.
        /// </summary>
        public async Task<Invoice> GetFinalInvoice(int QuoteId)
        {
            IQueryable<Invoice> query = _appDbContext.Invoice;           
            query = query.Where(x => x.ClientQuoteId == QuoteId);
            query = query.Include(x => x.InvoiceType);
            query = query.OrderByDescending(x => x.InvoiceId);
            return await query.FirstOrDefaultAsync();
        }

        /// <summary>
        /// All health and safety types, unordered.
        /// </summary>
        public async Task<HealthAndSafetyType[]> GetAllHealthAndSafetyTypesAsync()
        {
            IQueryable<HealthAndSafetyType> query = _appDbContext.HealthAndSafetyType;
            return await query.ToArrayAsync();
        }

        /// <summary>
        /// One type by its HstypeId key; null when not found.
        /// </summary>
        public async Task<HealthAndSafetyType> GetHealthAndSafetyTypeAsync(int HealthAndSafetyTypeID)
        {
            IQueryable<HealthAndSafetyType> query = _appDbContext.HealthAndSafetyType;
            query = query.Where(x => x.HstypeId == HealthAndSafetyTypeID);
            return await query.FirstOrDefaultAsync();
        }

        /// <summary>
        /// Skills sorted A to Z by description.
        /// </summary>
        public async Task<Skill[]> GetAllSkillsAsync()
        {
            IQueryable<Skill> query = _appDbContext.Skill.OrderBy(x=>x.SkillDescription);
            return await query.ToArrayAsync();
        }

        /// <summary>
        /// One skill by key; null when not found.
        /// </summary>
        public async Task<Skill> GetSkillAsync(int skillID)
        {
            IQueryable<Skill> query = _appDbContext.Skill;
            query = query.Where(x => x.SkillId == skillID);
            return await query.FirstOrDefaultAsync();

        }

        /// <summary>
        /// All clients, unordered.
        /// </summary>
        public async Task<Client[]> GetAllClientsAsync()
        {
            IQueryable<Client> query = _appDbContext.Client;
            return await query.ToArrayAsync();
        }

        /// <summary>
        /// One client by key; null when not found.
        /// </summary>
        public async Task<Client> GetClientAsync(int ClientID)
        {
            IQueryable<Client> query = _appDbContext.Client;
            query = query.Where(x => x.ClientId == ClientID);
            return await query.FirstOrDefaultAsync();
        }

        /// <summary>
        /// Every project with SiteType, Client and ProjectStatus loaded, ready for a list view that
        /// shows their names.
        /// </summary>
        public async Task<Project[]> GetAllProjectsAsync()
        {
            IQueryable<Project> query = _appDbContext.Project;
            query = query.Include(x => x.SiteType);
            query = query.Include(x => x.Client);
            query = query.Include(x => x.ProjectStatus);
            return await query.ToArrayAsync();

        }

        /// <summary>
        /// One project with the same three navigations loaded as GetAllProjectsAsync; null for an
        /// unknown id.
        /// </summary>
        public async Task<Project> GetProjectDetailsAsync(int projectID)
        {
            IQueryable<Project> query = _appDbContext.Project;
            query = query.Where(x => x.ProjectId == projectID);
            query = query.Include(x => x.SiteType);
            query = query.Include(x => x.Client);
            query = query.Include(x => x.ProjectStatus);
            return await query.FirstOrDefaultAsync();
        }

        /// <summary>
        /// Matches the given value against TssId and returns the first attendee row found; null
        /// when there is none.
        /// </summary>
        public async Task<TssAttendee> GetProjectAttendees(int projectID)
        {
            IQueryable<TssAttendee> query = _appDbContext.TssAttendee;
            query = query.Where(x => x.TssId == projectID);
            return await query.FirstOrDefaultAsync();

        }

        /// <summary>
        /// First photo row for the project; later photos for the same project are not returned.
        /// </summary>
        public async Task<TssPhoto> GetProjectPhoto(int projectID)
        {
            IQueryable<TssPhoto> query = _appDbContext.TssPhoto;
            query = query.Where(x => x.ProjectId == projectID);
            return await query.FirstOrDefaultAsync();
        }

        /// <summary>
        /// All logins, with both Employee and that employee's EmpType loaded through the chained
        /// Include.
        /// </summary>
        public async Task<UserLogin[]> GetAllUserloginDetailsAsync()
        {
            IQueryable<UserLogin> query = _appDbContext.UserLogin.Include(c => c.Employee.EmpType);
            return await query.ToArrayAsync();
        }

        /// <summary>
        /// One login by UserId without Employee loaded; null when not found.
        /// </summary>
        public async Task<UserLogin> GetUserDetailsAsync(int UserID)
        {
            IQueryable<UserLogin> query = _appDbContext.UserLogin;
            query = query.Where(x => x.UserId == UserID);
            return await query.FirstOrDefaultAsync();

        }

        /// <summary>
        /// All acceptance documents, each with its Project loaded.
        /// </summary>
        public async Task<AcceptanceDocument[]> GetAllAcceptanceDocumentsAsync()
        {
            IQueryable<AcceptanceDocument> query = _appDbContext.AcceptanceDocument.Include(c => c.Project);
            return await query.ToArrayAsync();        
        }

        /// <summary>
        /// One acceptance document with its Project loaded; GetAcceptanceDocumentAsync returns the
        /// same row without it.
        /// </summary>
        public async Task<AcceptanceDocument> GetAcceptanceDocumentInfoAsync(int AcceptanceDocID)
        {
            IQueryable<AcceptanceDocument> query = _appDbContext.AcceptanceDocument.Include(c => c.Project);
            query = query.Where(x => x.AcceptanceDocumentId == AcceptanceDocID);
            return await query.FirstOrDefaultAsync();        
        }

        public async Task<AcceptanceDocument> GetAcceptanceDocumentAsync(int AcceptanceDocID)
        {   
            IQueryable<AcceptanceDocument> query = _appDbContext.AcceptanceDocument;
            query = query.Where(x => x.AcceptanceDocumentId == AcceptanceDocID);
            return await query.FirstOrDefaultAsync();
        }

        /// <summary>
        /// Snags belonging to one acceptance document; empty when there are none.
        /// </summary>
        public async Task<Snag[]> GetAllSnagsInAcceptanceDocAsync(int AcceptanceDocID)
        {
            IQueryable<Snag> query = _appDbContext.Snag;
            query = query.Where(x => x.AcceptanceDocumentId == AcceptanceDocID);
            return await query.ToArrayAsync();        
        }

        /// <summary>
        /// All teams with their site manager employee loaded.
        /// </summary>
        public async Task<Team[]> GetAllTeamsAsync()
        {    
                IQueryable<Team> query = _appDbContext.Team.Include(x => x.SiteManagerEmployee);
                return await query.ToArrayAsync();        
        }

        /// <summary>
        /// One team with its site manager loaded; null when not found.
        /// </summary>
        public async Task<Team> GetTeamAsync(int teamId)
        {
            IQueryable<Team> query = _appDbContext.Team.Include(x => x.SiteManagerEmployee);
            query = query.Where(x => x.TeamId == teamId);
            return await query.FirstOrDefaultAsync();
        }

        /// <summary>
        /// Membership rows for the team, each with Employee loaded. teamId is nullable and is
        /// compared as given.
        /// </summary>
        public async Task<EmployeeTeam[]>  GetAllEmployeeTeamsAsync( int? teamId)
        {
            IQueryable<EmployeeTeam> query = _appDbContext.EmployeeTeam;
            query = query.Where(x => x.TeamId ==teamId);
            query = query.Include(x => x.Employee);
            return await query.ToArrayAsync();
        }

        /// <summary>
        /// Every quote with its Project loaded.
        /// </summary>
        public async Task<ClientQuote[]> GetAllClientQuotesAsync()
        {
            IQueryable<ClientQuote> query = _appDbContext.ClientQuote;
            query = query.Include(c => c.Project);
            return await query.ToArrayAsync();
        }

        /// <summary>
        /// All quotes ever raised for a project, accepted or not, unordered.
        /// </summary>
        public async Task<ClientQuote[]> GetAllPreviousProjectQuotes(int ProjectId)
        {
            IQueryable<ClientQuote> query = _appDbContext.ClientQuote;
            query = query.Where(x => x.ProjectId == ProjectId);
            return await query.ToArrayAsync();
        }

        /// <summary>
        /// Among the project's quotes with QuoteAccepted set, returns the one with the latest
        /// ClientQuoteDate. Null when no quote has been accepted.
        /// </summary>
        public async Task<ClientQuote> getAcceptedProjectQuote(int projectId)
        {
            IQueryable<ClientQuote> query = _appDbContext.ClientQuote;
            query = query.Where(x => x.ProjectId == projectId);
            query = query.Where(x => x.QuoteAccepted == true);
            query = query.OrderByDescending(x => x.ClientQuoteDate);
            return await query.FirstOrDefaultAsync();
        }

        /// <summary>
        /// One quote by key; null when not found.
        /// </summary>
        public async Task<ClientQuote> GetQuoteDocumentAsync(int QuoteID)
        {
            IQueryable<ClientQuote> query = _appDbContext.ClientQuote;
            query = query.Where(x => x.ClientQuoteId == QuoteID);
            return await query.FirstOrDefaultAsync(); 
        }

        /// <summary>
        /// Every row in the AllQuoteLineItems set, unfiltered.
        /// </summary>
        public async Task<AllQuoteLineItems[]> GetAllLineItemsInQuotes()
        {
            IQueryable<AllQuoteLineItems> query = _appDbContext.AllQuoteLineItems;
            return await query.ToArrayAsync();
        }

        /// <summary>
        /// Line item rows belonging to one quote; empty for a quote with no lines.
        /// </summary>
        public async Task<AllQuoteLineItems[]> GetQuotesLinesItems(int QuoteID)
        {
            IQueryable<AllQuoteLineItems> query = _appDbContext.AllQuoteLineItems;
            query = query.Where(x => x.ClientQuoteId == QuoteID);
            return await query.ToArrayAsync();

        }

        /// <summary>
        /// All health and safety records with their Hstype loaded.
        /// </summary>
        public async Task<HealthAndSafety[]> GetAllHealthAndSafetyAsync()
        {
            IQueryable<HealthAndSafety> query = _appDbContext.HealthAndSafety.Include(c => c.Hstype);
            return await query.ToArrayAsync();
        }

        /// <summary>
        /// One record by key without Hstype.
        /// </summary>
        public async Task<HealthAndSafety> GetHealthAndSafetyFilesAsync(int HealthAndSafetyID)
        {
            IQueryable<HealthAndSafety> query = _appDbContext.HealthAndSafety;
            query = query.Where(x => x.HealthAndSafetyId == HealthAndSafetyID);
            return await query.FirstOrDefaultAsync();
        }

        /// <summary>
        /// Despite the parameter name, the value is matched against HealthAndSafetyId, the record's
        /// own key. Hstype is loaded.
        /// </summary>
        public async Task<HealthAndSafety> GetAllHealthAndSafetyDetails(int HealthAndSafetyTypeID)
        {
            IQueryable<HealthAndSafety> query = _appDbContext.HealthAndSafety.Include(c => c.Hstype);
            query =  query.Where(x => x.HealthAndSafetyId == HealthAndSafetyTypeID);
            return await query.FirstOrDefaultAsync();
        }

        /// <summary>
        /// Reads from the HsFile set rather than HealthAndSafety, filtered on HealthAndSafetyId.
        /// The first match is returned, or null.
        /// </summary>
        public async Task<HealthAndSafety> getHSFile(int HealthAndSafetyId)
        {
            IQueryable<HealthAndSafety> query = _appDbContext.HsFile;
            query = query.Where(x => x.HealthAndSafetyId == HealthAndSafetyId);
            return await query.FirstOrDefaultAsync();
        }

        /// <summary>
        /// All drawings with DrawingType loaded.
        /// </summary>
        public async Task<Drawing[]> GetAllDrawingAsync()
        {
            IQueryable<Drawing> query = _appDbContext.Drawing.Include(c => c.DrawingType);
            return await query.ToArrayAsync();
        }

        /// <summary>
        /// One drawing by key without its type; getDrawing runs the same query.
        /// </summary>
        public async Task<Drawing> GetDrawingAsync(int drawingID)
        {
            IQueryable<Drawing> query = _appDbContext.Drawing;
            query = query.Where(x => x.DrawingId == drawingID);
            return await query.FirstOrDefaultAsync();
        }

        /// <summary>
        /// One drawing by key with DrawingType loaded; null when not found.
        /// </summary>
        public async Task<Drawing> GetAllDrawingDetails(int drawingID)
        {
            IQueryable<Drawing> query = _appDbContext.Drawing.Include(c => c.DrawingType);
            query = query.Where(x => x.DrawingId == drawingID);
            return await query.FirstOrDefaultAsync();

        }

        public async Task<Drawing> getDrawing(int drawingId)
        {
            IQueryable<Drawing> query = _appDbContext.Drawing;
            query = query.Where(x => x.DrawingId == drawingId);
            return await query.FirstOrDefaultAsync();
        }

        /// <summary>
        /// Every employee health and safety link row; GetAllEmployeeHS runs the same query.
        /// </summary>
        public async Task<EmployeeHealthAndSafety[]> GetAllEmployeeHealthAndSafetyAsync()
        {
            IQueryable<EmployeeHealthAndSafety> query = _appDbContext.EmployeeHealthAndSafety;
            return await query.ToArrayAsync();
        }

        public async Task<EmployeeHealthAndSafety[]> GetAllEmployeeHS()
        {
            IQueryable<EmployeeHealthAndSafety> query = _appDbContext.EmployeeHealthAndSafety;
            return await query.ToArrayAsync();
        }

        /// <summary>
        /// Links for one health and safety record, each with Employee loaded so callers can list
        /// who is assigned.
        /// </summary>
        public async Task<EmployeeHealthAndSafety[]> GetEmployeeHS(int HealthAndSafetyID)
        {
            IQueryable<EmployeeHealthAndSafety> query = _appDbContext.EmployeeHealthAndSafety.Include(x => x.Employee);
            query = query.Where(x => x.HealthAndSafetyId == HealthAndSafetyID);
            return await query.ToArrayAsync();

        }

        /// <summary>
        /// All as-built records, unordered and without related data.
        /// </summary>
        public async Task<AsBuilt[]> GetAllAsBuiltAsync()
        {
            IQueryable<AsBuilt> query = _appDbContext.AsBuilt;
            return await query.ToArrayAsync();
        }

        /// <summary>
        /// One as-built record by key; GetAsBuiltDetailsAsync runs the same query.
        /// </summary>
        public async Task<AsBuilt> GetAsBuiltAsync(int AsBuiltID)
        {
            IQueryable<AsBuilt> query = _appDbContext.AsBuilt;
            query = query.Where(x => x.AsBuiltId == AsBuiltID);
            return await query.FirstOrDefaultAsync();
        }

        /// <summary>
        /// One as-built record with its Project loaded; null when not found.
        /// </summary>
        public async Task<AsBuilt> GetAllAsBuiltDetails(int AsBuiltID)
        {
            IQueryable<AsBuilt> query = _appDbContext.AsBuilt.Include(c => c.Project);
            query = query.Where(x => x.AsBuiltId == AsBuiltID);
            return await query.FirstOrDefaultAsync();
        }

        public async Task<AsBuilt> GetAsBuiltDetailsAsync(int AsBuiltID)
        {
            IQueryable<AsBuilt> query = _appDbContext.AsBuilt;
            query = query.Where(x => x.AsBuiltId == AsBuiltID);
            return await query.FirstOrDefaultAsync(); 
        }

        /// <summary>
        /// All suppliers, unordered.
        /// </summary>
        public async Task<Supplier[]> GetAllSuppliersAsync()
        {
            IQueryable<Supplier> query = _appDbContext.Supplier;
            return await query.ToArrayAsync();
        }

        /// <summary>
        /// One supplier by key; null when not found.
        /// </summary>
        public async Task<Supplier> GetSupplierAsync(int SupplierId)
        {
            IQueryable<Supplier> query = _appDbContext.Supplier;
            query = query.Where(x => x.SupplierId == SupplierId);
            return await query.FirstOrDefaultAsync();
        }

        /// <summary>
        /// All commission documents with their Project loaded.
        /// </summary>
        public async Task<CommissionDocument[]> GetAllCommissionDocumentAsync()
        {
            IQueryable<CommissionDocument> query = _appDbContext.CommissionDocument.Include(c => c.Project);
            return await query.ToArrayAsync();
        }

        /// <summary>
        /// Looks up by ProjectId, not by document key, and returns the first commission document
        /// for that project.
        /// </summary>
        public async Task<CommissionDocument> GetCommissionDocumentAsync(int projectId)
        {
            IQueryable<CommissionDocument> query = _appDbContext.CommissionDocument;
            query = query.Where(x => x.ProjectId == projectId);
            return await query.FirstOrDefaultAsync();
        }

        /// <summary>
        /// All site sign-offs with their Project loaded.
        /// </summary>
        public async Task<SiteSignOff[]> GetAllSiteSignOffsAsync()
        {
            IQueryable<SiteSignOff> query = _appDbContext.SiteSignOff.Include(c => c.Project);
            return await query.ToArrayAsync();
        }

        /// <summary>
        /// First sign-off for the given project, matched on ProjectId; null if the project has
        /// none.
        /// </summary>
        public async Task<SiteSignOff> GetSiteSignOffAsync(int projectId)
        {
            IQueryable<SiteSignOff> query = _appDbContext.SiteSignOff;
            query = query.Where(x => x.ProjectId == projectId);
            return await query.FirstOrDefaultAsync();
        }

        /// <summary>
        /// All compliance documents for one employee, without Employee loaded.
        /// </summary>
        public async Task<EmployeeComplianceDoc[]> GetAllEmployeesCompDocs(int EmployeeId)
        {
            IQueryable<EmployeeComplianceDoc> query = _appDbContext.EmployeeComplianceDoc;
            query = query.Where(x => x.EmployeeId == EmployeeId);
            return await query.ToArrayAsync();
        }

        /// <summary>
        /// One employee compliance document, matched on EmployeeComplianceDocId; null when not
        /// found.
        /// </summary>
        public async Task<EmployeeComplianceDoc> GetEmployeesCompDoc(int ComplianceDocumentId)
        {
            IQueryable<EmployeeComplianceDoc> query = _appDbContext.EmployeeComplianceDoc;
            query = query.Where(x => x.EmployeeComplianceDocId == ComplianceDocumentId);
            return await query.FirstOrDefaultAsync();
        }

        /// <summary>
        /// Writes every change staged through Add, Delete or tracked edits in one call. It returns
        /// true only when at least one row was affected, so a save with nothing pending returns
        /// false. Database errors surface as exceptions, not as false.
        /// </summary>
        public async Task<bool> SaveChangesAsync()
        {
            return (await _appDbContext.SaveChangesAsync()) > 0;
        }

        /// <summary>
        /// Returns the first CompanyInformation row with no ordering, or null if the table is
        /// empty.
        /// </summary>
        public async Task<CompanyInformation> GetCompanyInformation()
        {
            IQueryable<CompanyInformation> query = _appDbContext.CompanyInformation;
            return await query.FirstOrDefaultAsync();
        }
    }

}
