/*
 * Exposes create, read, update and delete actions for skills over api/Skill, mapping between Skill
 * entities and SkillViewModel with AutoMapper and reading and writing through the repository. The
 * full list is served at api/Skill/GetSkills rather than the bare route. Every action turns an
 * exception into a 500 "Database Failure", and a false result from the repository save falls
 * through to a 400. Post and Put reject a description already held by any stored skill with a bare
 * 405.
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
    public class SkillController : Controller
    {
        private readonly IRepository _repository;
        private readonly IMapper _mapper;

        public SkillController(IRepository repository, IMapper mapper)
        {
            _repository = repository;
            _mapper = mapper;
        }

        [HttpGet]
        [Route("GetSkills")]
        public async Task<ActionResult<SkillViewModel[]>> Get()

        {
            try
            {
                Skill[] results = await _repository.GetAllSkillsAsync();
                

                return _mapper.Map<SkillViewModel[]>(results);
            }
            catch (Exception)
            {
                return this.StatusCode(500, "Database Failure");
            }
        }

        [HttpGet("{skillID}")]
        public async Task<ActionResult<SkillViewModel>> Get(int skillID)
        {
            try
            {
                Skill result = await _repository.GetSkillAsync(skillID);
                // A missing skill gives 404 before any mapping.
                if (result == null) return this.NotFound();
                return _mapper.Map<SkillViewModel>(result);
            }
            catch (Exception)
            {
                return this.StatusCode(500, "Database Failure");
            }
        }


        [HttpPost]
        public async Task<ActionResult<string>> Post(SkillViewModel model)
        {
            try
            {
                var skill = _mapper.Map<Skill>(model);

                Skill[] results = await _repository.GetAllSkillsAsync();
                foreach (Skill existingSkill in results)
                {
                    // Descriptions compare with case-sensitive ordinal equality, and every stored
                    // skill is loaded on each post to make this check.
                    if (skill.SkillDescription == existingSkill.SkillDescription)
                    {
                        return this.StatusCode(405);
                    }

                }

                _repository.Add(skill);

                // Add only stages the skill and the save writes it. A false result reaches the
                // BadRequest below.
                if (await _repository.SaveChangesAsync())
                {
                    return this.StatusCode(201, "Success");
                }
            }
            catch (Exception)
            {
                return this.StatusCode(500, "Database Failure");
            }
            return this.BadRequest();
        }

        [HttpPut("{ID}")]
        public async Task<ActionResult<SkillViewModel>> Put(int id, SkillViewModel model)
        {
            try
            {
                var existingSkill = await _repository.GetSkillAsync(id);
                if (existingSkill == null) return this.NotFound("Could not find skill");
                Skill[] results = await _repository.GetAllSkillsAsync();
                foreach (Skill skill in results)
                {
                    // No stored skill is excused here, including the one at this id, so a PUT that
                    // keeps a skill's current description returns 405. For example, id 2 "Welding"
                    // sent back as "Welding" is refused.
                    if (model.SkillDescription == skill.SkillDescription)
                    {
                        return this.StatusCode(405);
                    }

                }
                // The route id replaces any id in the body before the values are copied onto the
                // fetched skill, which is then saved in place.
                model.SkillId = id;
                _mapper.Map(model, existingSkill);

                if (await _repository.SaveChangesAsync())
                {
                    return this.StatusCode(200, "Success");
                }
            }
            catch (Exception)
            {
                return this.StatusCode(500, "Database Failure");
            }
            return this.BadRequest();
        }

        [HttpDelete("{skillID}")]
        public async Task<IActionResult> Delete(int skillID)
        {
            try
            {
                var existingSkill = await _repository.GetSkillAsync(skillID);
                if (existingSkill == null)
                {
                    return this.NotFound();
                }
       
                

        _repository.Delete(existingSkill);
                if (await _repository.SaveChangesAsync())
                {
                    return this.StatusCode(202, "Success");
                }
            }
            catch (Exception)
            {
                return this.StatusCode(500, "Database Failure");
            }
            return this.BadRequest();
        }
    }
}
