/*
 * Declares an API controller routed at api/Token that has only a parameterless constructor and
 * defines no actions or state.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using WelteLin.ViewModels;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.IdentityModel.Tokens;

namespace WelteLin.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class TokenController : ControllerBase
    {
       
        public TokenController()
        {           
        }
    }
}
