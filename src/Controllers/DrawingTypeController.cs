/*
 * Provides list, fetch, create, update and delete endpoints for drawing types under
 * api/DrawingType, all going through IRepository. AutoMapper converts between DrawingType and
 * DrawingTypeViewModel. Create and update load every existing type first and reject a name already
 * present in DrawingType1 with 405 before anything is added or mapped. No action here carries an
 * Authorize attribute.
 */
using AutoMapper;
using WelteLin.Models;
using WelteLin.ViewModels;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;

namespace WelteLin.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class DrawingTypeController : ControllerBase
    {
        //Data object
        private readonly IRepository _repository;
        private readonly IMapper _mapper;

        //DI
        public DrawingTypeController(IRepository repository, IMapper mapper)
        {
            _repository = repository;
            _mapper = mapper;
        }


        [HttpGet]
        public async Task<ActionResult<DrawingTypeViewModel[]>> Get()
        {
            try
            {
                var results = await _repository.GetAllDrawingTypesAsync();
                // The whole array is mapped at once; an exception from either the repository or
                // the mapper becomes 500.
                return _mapper.Map<DrawingTypeViewModel[]>(results);
            }

            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }
        
        [HttpGet("{DrawingTypeID}")]
        public async Task<ActionResult<DrawingTypeViewModel>> Get(int DrawingTypeID)
        {
            try
            {
                // A null result means no type has this ID and gives 404.
                var result = await _repository.GetDrawingTypeAsync(DrawingTypeID);
                if (result == null)              
                    return NotFound();

                return _mapper.Map<DrawingTypeViewModel>(result);

            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }
                
        [HttpPost]
        public async Task<ActionResult<string>> Post(DrawingTypeViewModel model)
        {
            try
            {
                // Mapped first, so the uniqueness test below compares the entity's DrawingType1
                // with each stored one.
                var drawingType = _mapper.Map<DrawingType>(model);

                DrawingType[] drawingTypes = await _repository.GetAllDrawingTypesAsync();

                foreach (var item in drawingTypes)
                {
                    // Exact, case-sensitive string equality: with "Sheet" stored, "sheet" passes,
                    // while a repeated "Sheet" stops with 405 and nothing is added.
                    if (drawingType.DrawingType1 == item.DrawingType1)
                    {
                        return StatusCode(StatusCodes.Status405MethodNotAllowed);
                    }
                }

                _repository.Add(drawingType);
                if (await _repository.SaveChangesAsync())
                {
                    // Answers 201 with the body "Success"; a save the repository reports as failed
                    // reaches the BadRequest below.
                    return StatusCode(StatusCodes.Status201Created, "Success");
                }
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
            return BadRequest();
        }

        [HttpPut("{DrawingTypeID}")]
        public async Task<ActionResult<DrawingTypeViewModel>> Put(int DrawingTypeID, DrawingTypeViewModel model)
        {
            try
            {
                var existingDrawingType = await _repository.GetDrawingTypeAsync(DrawingTypeID);

                if (existingDrawingType == null) return this.NotFound("Could not find skill");

                // The list includes the type being edited, so sending its current name unchanged
                // also matches and returns 405.
                DrawingType[] drawingTypes = await _repository.GetAllDrawingTypesAsync();

                foreach (var item in drawingTypes)
                {
                    if (model.DrawingType1 == item.DrawingType1)
                    {
                        return StatusCode(StatusCodes.Status405MethodNotAllowed);
                    }
                }

                // The route ID overrides any ID in the body before the model is copied onto the
                // loaded entity.
                model.DrawingTypeId = DrawingTypeID;

                _mapper.Map(model, existingDrawingType);


                if (await _repository.SaveChangesAsync())
                {
                    return StatusCode(StatusCodes.Status200OK, "Success");
                }
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
            return BadRequest();
        }

        [HttpDelete("{DrawingTypeID}")]
        public async Task<IActionResult> Delete(int DrawingTypeID)
        {
            try
            {
                //Find if the drawing type exist
                var existingDrawingType = await _repository.GetDrawingTypeAsync(DrawingTypeID);
                if (existingDrawingType == null)
                {
                    return NotFound();
                }

                // Success is reported as 202 with "Success"; a failed save falls through to
                // BadRequest.
                _repository.Delete(existingDrawingType);
                if (await _repository.SaveChangesAsync())
                {
                    return StatusCode(StatusCodes.Status202Accepted, "Success");
                }
            }

            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }

            return BadRequest();
        }
    }
}
