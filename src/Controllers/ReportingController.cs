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
        private readonly IRepository _repository;
        private readonly IMapper _mapper;
        private readonly AppDBContext _appDbContext;
        public ReportingController(AppDBContext appDbContext, IRepository skillRepository, IMapper mapper)
        {
            _repository = skillRepository;
            _mapper = mapper;
            _appDbContext = appDbContext;           
        }
        [HttpGet]
        [Route("GetTotalProjects")]
        public async Task<ActionResult<int>> Get()
        {
            try
            {
                int results = await _repository.GetProjectTotals();

                return results;
            }
            catch (System.Exception)
            {
                return this.StatusCode((int)StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }
        [HttpGet]
        [Route("GetTotalProjectsOngoing")]
        public async Task<ActionResult<int>> Getongoing()
        {
            try
            {
                int results = await _repository.GetProjectTotalsInProgress();

                return results;
            }
            catch (System.Exception)
            {
                return this.StatusCode((int)StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }
        [HttpGet]
        [Route("GetTotalSiteVisitsRequested")]
        public async Task<ActionResult<int>> GetsiteVisits()
        {
            try
            {
                int results = await _repository.GetTotalsSiteVisitsRequested();

                return results;
            }
            catch (System.Exception)
            {
                return this.StatusCode((int)StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }

        [HttpGet]
        [Route("GetTotalSiteTypes")]
        public async Task<ActionResult<List<SiteTypeTotals>>> GetTotalSiteTypes()
        {
            try
            {
                SiteType[] siteTypes = await _repository.GetAllSiteTypesAsync();

                List<SiteTypeTotals> SiteTypeTotalsArr = new List<SiteTypeTotals>();

                foreach (SiteType item in siteTypes)
                {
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
                return this.StatusCode((int)StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }

        [HttpGet]
        [Route("GetProgressbySiteTypes")]
        public async Task<ActionResult<List<SiteTypeStatus>>> GetProgressbySiteTypes()
        {
            try
            {
                SiteType[] siteTypes = await _repository.GetAllSiteTypesAsync();
                ProjectStatus[] statusses = await _repository.GetAllProjectStatuses();
                List<SiteTypeStatus> SiteTypeTotalsArr = new List<SiteTypeStatus>();


                foreach (SiteType stype in siteTypes)
                {
                    List<StatusesPerSiteType> statusesPerSite = new List<StatusesPerSiteType>();

                    foreach (ProjectStatus item in statusses)
                    {

                        int total = await _repository.GetTotalStatusessiteType(stype.SiteTypeId, item.ProjectStatusId);
                        StatusesPerSiteType statusess = new StatusesPerSiteType();
                        {
                            statusess.statusDescription = item.StatusName;
                            statusess.Total = total;
                        };
                        statusesPerSite.Add(statusess);                      
                    };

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
                return this.StatusCode((int)StatusCodes.Status500InternalServerError, "Database Failure");
            }

        }

        [HttpGet]
        [Route("GetEmployeeDocumentsExpired")]
        public async Task<ActionResult<EmployeeComplianceExpClass[]>> GetEmployeeDocumentsExpired()
        {
            try
            {
                EmployeeComplianceDoc[] results = await _repository.GetEmplopyeeDocsExp();
                return _mapper.Map<EmployeeComplianceExpClass[]>(results);
            }
            catch (System.Exception)
            {
                return this.StatusCode((int)StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }
        [HttpGet]
        [Route("GetEmployeeDocumentsExpiredInMonth")]
        public async Task<ActionResult<EmployeeComplianceExpClass[]>> GetEmployeeDocumentsExpiredInMonth()
        {
            try
            {
                EmployeeComplianceDoc[] results = await _repository.GetEmplopyeeDocsExpinMonth();
                return _mapper.Map<EmployeeComplianceExpClass[]>(results);
            }
            catch (System.Exception)
            {
                return this.StatusCode((int)StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }

        [HttpGet]
        [Route("GetEmployeeDocumentsNotExpired")]
        public async Task<ActionResult<EmployeeComplianceExpClass[]>> GetEmployeeDocumentsExpiredNot()
        {
            try
            {
                EmployeeComplianceDoc[] results = await _repository.GetEmplopyeeDocsNotExp();
                return _mapper.Map<EmployeeComplianceExpClass[]>(results);
            }
            catch (System.Exception)
            {
                return this.StatusCode((int)StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }
    }
}
