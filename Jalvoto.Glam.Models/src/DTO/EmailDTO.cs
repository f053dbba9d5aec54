/*
 * Plain email message with sender, recipient, subject and body; IsHtml marks the body format.
 */
namespace Jalvoto.Glam.Models.DTO
{
    public class EmailDTO
    {
        public EmailDTO()
        { }

        public string Body { get; set; }

        public string From { get; set; }

        public bool IsHtml { get; set; }

        public string Subject { get; set; }
        
        public string To { get; set; }
    }
}
