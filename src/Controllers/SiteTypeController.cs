/*
 * Serves create, read, update and delete requests for site types over api/SiteType, passing data
 * between the repository's SiteType entities and SiteTypeViewModel through AutoMapper. Every
 * action wraps its repository work in a try block that turns any exception into a 500 with the
 * text "Database Failure". Post and Put keep names unique by loading every site type and comparing
 * names before saving, and answer 405 on a clash. When the repository's save reports false, the
 * write actions fall through to a plain 400.
 */
using AutoMapper;
using WelteLin.Models;
using WelteLin.ViewModels;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;

namespace WelteLin.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class SiteTypeController : ControllerBase
    {
        private readonly IRepository _repository;
        private readonly IMapper _mapper;

        public SiteTypeController(IRepository repository, IMapper mapper)
        {
            _repository = repository;
            _mapper = mapper;
        }

        [HttpGet]
        public async Task<ActionResult<SiteTypeViewModel[]>> Get()
        {
            try
            {
                SiteType[] results = await _repository.GetAllSiteTypesAsync();
                // The mapped array converts implicitly to the ActionResult, so it is sent with a
                // 200.
                return _mapper.Map<SiteTypeViewModel[]>(results);
            }
            catch (Exception)
            {
                return StatusCode(500, "Database Failure");
            }
        }

        [HttpGet("{SiteTypeID}")]
        public async Task<ActionResult<SiteTypeViewModel>> Get(int SiteTypeID)
        {
            try
            {
                SiteType result = await _repository.GetSiteTypeAsync(SiteTypeID);
                // A missing id gives 404 before any mapping is attempted.
                if (result == null) return NotFound();
                return _mapper.Map<SiteTypeViewModel>(result);
            }
            catch (Exception)
            {
                return StatusCode(500, "Database Failure");
            }
        }


        [HttpPost]
        public async Task<ActionResult<string>> Post(SiteTypeViewModel model)
        {
            try
            {

                var siteType = _mapper.Map<SiteType>(model);
                SiteType[] results = await _repository.GetAllSiteTypesAsync();
                foreach (SiteType existingSiteType in results)
                {
                    // Names compare with ordinal, case-sensitive string equality, so "Office"
                    // clashes with "Office" but not with "office".
                    if (siteType.SiteTypeName == existingSiteType.SiteTypeName)
                    {
                        return StatusCode(405);
                    }

                }
                _repository.Add(siteType);

                // Add only stages the entity, and nothing is stored until this save. A false
                // result reaches the BadRequest after the try block.
                if (await _repository.SaveChangesAsync())
                {

                    return StatusCode(201, "Success");
                }
            }
            catch (Exception)
            {
                return StatusCode(500, "Database Failure");
            }
            return BadRequest();
        }

        [HttpPut("{SiteTypeID}")]
        public async Task<ActionResult<SiteTypeViewModel>> Put(int SiteTypeID, SiteTypeViewModel model)
        {
            try
            {
                var existingSiteType = await _repository.GetSiteTypeAsync(SiteTypeID);
                if (existingSiteType == null) return NotFound("Could not find Site Type");
                SiteType[] results = await _repository.GetAllSiteTypesAsync();
                foreach (SiteType siteType in results)
                {
                    if (model.SiteTypeName == siteType.SiteTypeName)
                    {
                        // A name match on the record being edited is skipped, so a site type can
                        // keep its current name. With id 3 named "Tower", PUT 3 with "Tower"
                        // saves, while PUT 4 with "Tower" returns 405.
                        if (siteType.SiteTypeId == SiteTypeID)
                        {
                            continue;
                        }
                        return StatusCode(405);
                    }


                }
                // The route id is written into the model before mapping, so whatever id the body
                // carried, the mapped values carry the route's id.
                model.SiteTypeId = SiteTypeID;
                // Values are copied onto the instance fetched above rather than a new one, so no
                // Add is needed before saving.
                _mapper.Map(model, existingSiteType);
         
                if (await _repository.SaveChangesAsync())
                {
                    return StatusCode(200,"Success");
                }
            }
            catch (Exception)
            {
                return StatusCode(500, "Database Failure");
            }
            return BadRequest();
        }
        
        [HttpDelete("{SiteTypeID}")]
        public async Task<IActionResult> Delete(int SiteTypeID)
        {
            try
            {
                var existingSiteType = await _repository.GetSiteTypeAsync(SiteTypeID);
                if (existingSiteType == null)
                {
                    return NotFound();
                }
                _repository.Delete(existingSiteType);
                if (await _repository.SaveChangesAsync())
                {
                    return StatusCode(202,"Success");
                }
            }
            catch (Exception)
            {
                return StatusCode(500, "Database Failure");
            }
            return BadRequest();
        }
    }
}
