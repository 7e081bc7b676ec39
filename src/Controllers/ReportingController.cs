/*
 * Serves dashboard figures over HTTP GET under api/Reporting. Each action asks the injected
 * repository for counts or records and returns them as JSON. Scalar totals pass straight through.
 * The per-site-type actions first load the site types, and for one action the project statuses,
 * then run one count query per combination and build view-model lists in the order the repository
 * returns them. The document-expiry actions map repository entities to view models with
 * AutoMapper. Every action turns any exception into a 500 response with the text "Database
 * Failure".
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AutoMapper;
using WelteLin.Models;
using WelteLin.ViewModels.ReportingViewModels;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;


namespace WelteLin.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class ReportingController : Controller
    {
        /// <summary>
        /// Data access for every action. The mapper below is used only by the three document-expiry
        /// actions.
        /// </summary>
        private readonly IRepository _repository;
        private readonly IMapper _mapper;
        private readonly AppDBContext _appDbContext;
        /// <summary>
        /// All three dependencies come from the ASP.NET Core container. The constructor only stores
        /// them and does no other work.
        /// </summary>
        public ReportingController(AppDBContext appDbContext, IRepository repository, IMapper mapper)
        {
            _repository = repository;
            _mapper = mapper;
            _appDbContext = appDbContext;           
        }
        [HttpGet]
        [Route("GetTotalProjects")]
        public async Task<ActionResult<int>> Get()
        {
            try
            {
                return await _repository.GetProjectTotals();
            }
            catch (System.Exception)
            {
                return this.StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }
        [HttpGet]
        [Route("GetTotalProjectsOngoing")]
        public async Task<ActionResult<int>> Getongoing()
        {
            try
            {
                return await _repository.GetProjectTotalsInProgress();
            }
            catch (System.Exception)
            {
                return this.StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }
        [HttpGet]
        [Route("GetTotalSiteVisitsRequested")]
        public async Task<ActionResult<int>> GetsiteVisits()
        {
            try
            {
                return await _repository.GetTotalsSiteVisitsRequested();
            }
            catch (System.Exception)
            {
                return this.StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }

        [HttpGet]
        [Route("GetTotalSiteTypes")]
        public async Task<ActionResult<List<SiteTypeTotals>>> GetTotalSiteTypes()
        {
            try
            {
                // Site types are read once, and their order sets the order of the returned list.
                // With none, the loop is skipped and an empty list comes back with 200.
                SiteType[] siteTypes = await _repository.GetAllSiteTypesAsync();

                List<SiteTypeTotals> SiteTypeTotalsArr = new List<SiteTypeTotals>();

                foreach (SiteType item in siteTypes)
                {
                    // One awaited count query per site type, run one after another. Five site
                    // types mean six repository calls in total.
                    int total = await _repository.GetTotalsofSiteTypes(item.SiteTypeId);
                    SiteTypeTotals sitetype = new SiteTypeTotals
                    {
                        SiteTypeDescription = item.SiteTypeName,
                        Total = total
                    };

                    SiteTypeTotalsArr.Add(sitetype);

                }

                return SiteTypeTotalsArr;
            }
            catch (System.Exception)
            {
                return this.StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }

        [HttpGet]
        [Route("GetProgressbySiteTypes")]
        public async Task<ActionResult<List<SiteTypeStatus>>> GetProgressbySiteTypes()
        {
            try
            {
                // Both lookups happen once, before the loops, so every site type lists the
                // statuses in the same order.
                SiteType[] siteTypes = await _repository.GetAllSiteTypesAsync();
                ProjectStatus[] statuses = await _repository.GetAllProjectStatuses();
                List<SiteTypeStatus> SiteTypeTotalsArr = new List<SiteTypeStatus>();


                foreach (SiteType stype in siteTypes)
                {
                    // A new list is needed per site type. Reusing one list would make every
                    // SiteTypeStatus point at the same growing collection.
                    List<StatusesPerSiteType> statusesPerSite = new List<StatusesPerSiteType>();

                    foreach (ProjectStatus item in statuses)
                    {

                        // Count for one site type and status pair. With 3 site types and 4
                        // statuses the loops make 12 such calls and return 3 entries of 4 totals
                        // each, zeros included.
                        int total = await _repository.GetTotalStatusesSiteType(stype.SiteTypeId, item.ProjectStatusId);
                        StatusesPerSiteType statusTotal = new StatusesPerSiteType
                        {
                            statusDescription = item.StatusName,
                            Total = total
                        };
                        statusesPerSite.Add(statusTotal);                      
                    }

                    SiteTypeStatus sitetype = new SiteTypeStatus
                    {
                        SiteTypeDescription = stype.SiteTypeName,
                        statusses = statusesPerSite
                    };

                    SiteTypeTotalsArr.Add(sitetype);

                }

                return SiteTypeTotalsArr;

            }
            catch (System.Exception)
            {
                return this.StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }

        }

        [HttpGet]
        [Route("GetEmployeeDocumentsExpired")]
        public async Task<ActionResult<EmployeeComplianceExpClass[]>> GetEmployeeDocumentsExpired()
        {
            try
            {
                EmployeeComplianceDoc[] results = await _repository.GetEmployeeDocsExp();
                // AutoMapper converts the whole array in one call. The field mapping follows
                // whatever profile is registered from EmployeeComplianceDoc to
                // EmployeeComplianceExpClass.
                return _mapper.Map<EmployeeComplianceExpClass[]>(results);
            }
            catch (System.Exception)
            {
                return this.StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }
        [HttpGet]
        [Route("GetEmployeeDocumentsExpiredInMonth")]
        public async Task<ActionResult<EmployeeComplianceExpClass[]>> GetEmployeeDocumentsExpiredInMonth()
        {
            try
            {
                EmployeeComplianceDoc[] results = await _repository.GetEmployeeDocsExpinMonth();
                return _mapper.Map<EmployeeComplianceExpClass[]>(results);
            }
            catch (System.Exception)
            {
                return this.StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }

        [HttpGet]
        [Route("GetEmployeeDocumentsNotExpired")]
        public async Task<ActionResult<EmployeeComplianceExpClass[]>> GetEmployeeDocumentsExpiredNot()
        {
            try
            {
                EmployeeComplianceDoc[] results = await _repository.GetEmployeeDocsNotExp();
                return _mapper.Map<EmployeeComplianceExpClass[]>(results);
            }
            catch (System.Exception)
            {
                return this.StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }
    }
}
