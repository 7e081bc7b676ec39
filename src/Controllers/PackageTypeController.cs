/*
 * Handles REST requests to list, read, create, update and delete package types. The repository
 * loads and stores PackageType entities, and AutoMapper converts them to and from
 * PackageTypeViewModel. Create and update reject a PackageTypeName equal to one already stored. A
 * save that returns false falls through to 400, and exceptions become 500. The update's error text
 * uses a lowercase "failure", unlike the other actions.
 */
using System;
using WelteLin.Models;
using AutoMapper;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;
using WelteLin.ViewModels;

namespace WelteLin.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class PackageTypeController : ControllerBase
    {
        /// <summary>
        /// Repository providing every package type query, the add and delete calls, and
        /// SaveChangesAsync.
        /// </summary>
        private readonly IRepository _repository;
        private readonly IMapper _mapper;

        public PackageTypeController(IRepository repository, IMapper mapper)
        {
            _repository = repository;
            _mapper = mapper;
        }

        /// <summary>
        /// Returns all package types mapped to view models; none stored yields an empty array.
        /// </summary>
        [HttpGet]
        public async Task<ActionResult<PackageTypeViewModel[]>> Get()
        {
            try
            {
                var results = await _repository.GetAllPackageTypes();

                return _mapper.Map<PackageTypeViewModel[]>(results);
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }

        /// <summary>
        /// Fetches one package type by route id; null from the repository becomes 404.
        /// </summary>
        [HttpGet("{PackTypeID}")]
        public async Task<ActionResult<PackageTypeViewModel>> Get(int PackTypeID)
        {
            try
            {
                var result = await _repository.GetPackageType(PackTypeID);

                //This is used when the repo isnt able to run the call
                if (result == null) return NotFound();
                    return _mapper.Map<PackageTypeViewModel>(result);
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }

        /// <summary>
        /// Creates a package type after checking that no stored type has the same name.
        /// </summary>
        [HttpPost]
        public async Task<ActionResult<string>> Post(PackageTypeViewModel model)
        {
            try
            {
                var packageType = _mapper.Map<PackageType>(model);

                var packageTypes = await _repository.GetAllPackageTypes();

                foreach (PackageType item in packageTypes)
                {
                    // Comparison is exact and case-sensitive through string ==; a match returns
                    // 405 before Add is called.
                    if(packageType.PackageTypeName == item.PackageTypeName)
                    {
                        return StatusCode(StatusCodes.Status405MethodNotAllowed);
                    }
                }

                _repository.Add(packageType);

                // Only a true result from SaveChangesAsync yields 201; otherwise the method ends
                // in BadRequest.
                if (await _repository.SaveChangesAsync())
                {
                    return StatusCode(StatusCodes.Status201Created, "Success");
                }
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }

            return BadRequest();
        }

        /// <summary>
        /// Renames an existing package type using the body's values, after the same duplicate-name
        /// scan used by create.
        /// </summary>
        [HttpPut("{PackTypeID}")]
        public async Task<ActionResult<PackageTypeViewModel>> Put(int PackTypeID, PackageTypeViewModel model)
        {
            try
            {
                var existingPackage = await _repository.GetPackageType(PackTypeID);
                // The id is copied into the model before the null check. Because 404 returns right
                // after, the copy only matters for the mapping step.
                model.PackageTypeId = PackTypeID;
                if (existingPackage == null) return NotFound("Could not find skill");

                var packageTypes = await _repository.GetAllPackageTypes();

                foreach (PackageType item in packageTypes)
                {
                    if(model.PackageTypeName == item.PackageTypeName)
                    {
                        return StatusCode(StatusCodes.Status405MethodNotAllowed);
                    }
                }

                // Writes the model's fields, including the route id, into the loaded entity so
                // that the save updates that row.
                _mapper.Map(model, existingPackage);

                if (await _repository.SaveChangesAsync())
                {
                    return StatusCode(StatusCodes.Status200OK, "Success");
                }
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database failure");
            }

            return BadRequest();
        }

        /// <summary>
        /// Deletes the package type at the route id, returning 404 if it does not exist and 202
        /// once the delete is committed.
        /// </summary>
        [HttpDelete("{PackTypeID}")]
        public async Task<IActionResult> Delete(int PackTypeID)
        {
            try
            {
                var existingPackageType = await _repository.GetPackageType(PackTypeID);
                if(existingPackageType == null)
                {
                    return NotFound();
                }

                _repository.Delete(existingPackageType);

                if(await _repository.SaveChangesAsync())
                {
                    return StatusCode(StatusCodes.Status202Accepted, "Success");
                }
            }
            catch(Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
            return BadRequest();
        }
    }
}
