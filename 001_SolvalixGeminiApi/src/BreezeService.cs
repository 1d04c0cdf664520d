/*
 * Client for the enquiry endpoints: enquiries, mailboxes and their messages, SMTP servers and
 * queues, plus a licence check. Each resource follows the same pattern: GET with an optional id,
 * POST to create, PUT to update and DELETE with an id. All calls go through the inherited
 * GetResponse, so error handling, the 405 retry and response parsing behave the same for each of
 * them. The methods keep no state, so calls can be made in any order.
 */
using System.Collections.Generic;
using Solvalix.Gemini.Commons;
using RestSharp;
using Solvalix.Gemini.Commons.Dto;
using Solvalix.Gemini.Commons.Breeze;

namespace Solvalix.Gemini.Api
{
    public class BreezeService : BaseService
    {
        public BreezeService(RestGateway gateway) : base(gateway) { }

        public bool IsValid()
        {
            // Sends a POST with no body and reads the server's reply as a bool.
            var request = RestGateway.GetRequest("licensing/breeze", Method.POST);
            return GetResponse<bool>(request);
        }

        public ProcessBag AddEnquiry(Enquiry enquiry)
        {
            // Posts to the same endpoint as Create but reads the reply as a ProcessBag instead of
            // an Enquiry, so the two methods differ only in how the response is deserialized.
            var request = RestGateway.GetRequest("breeze/enquiry", Method.POST);
            request.AddBody(enquiry);
            return GetResponse<ProcessBag>(request);
        }
        
        public Enquiry Get(int id)
        {
            var request = RestGateway.GetRequest("breeze/enquiry", Method.GET);
            // On a GET, RestSharp sends this parameter in the query string, so id 7 requests
            // breeze/enquiry?id=7; the other get-by-id methods in this class work the same way.
            request.AddParameter("id", id);
            return GetResponse<Enquiry>(request);
        }

        public List<Enquiry> GetAll()
        {
            var request = RestGateway.GetRequest("breeze/enquiry", Method.GET);
            // Uses the same path as Get(int) without the id parameter, and deserializes the reply
            // as a list.
            return GetResponse<List<Enquiry>>(request);
        }
        
        public Enquiry Create(Enquiry enquiry)
        {
            var request = RestGateway.GetRequest("breeze/enquiry", Method.POST);
            request.AddBody(enquiry);
            return GetResponse<Enquiry>(request);
        }

        public Enquiry Update(Enquiry enquiry)
        {
            var request = RestGateway.GetRequest("breeze/enquiry", Method.PUT);
            request.AddBody(enquiry);
            return GetResponse<Enquiry>(request);
        }

        public bool Delete(int id)
        {
            var request = RestGateway.GetRequest("breeze/enquiry", Method.DELETE);
            request.AddParameter("id", id);
            return GetResponse<bool>(request);
        }

        public EnquiryMailbox MailboxGet(int id) {
            var request = RestGateway.GetRequest("breeze/mailbox", Method.GET);
            request.AddParameter("id", id);
            return GetResponse<EnquiryMailbox>(request);
        }

        public List<EnquiryMailbox> MailboxGetAll()
        {
            var request = RestGateway.GetRequest("breeze/mailbox", Method.GET);
            return GetResponse<List<EnquiryMailbox>>(request);
        }

        public List<MailboxMessage> MailboxGetMessages(int mailboxId, int limit, int skip)
        {
            //breeze/mailbox/{mailboxid}/messages/{limit}/{skip}
            var request = RestGateway.GetRequest("breeze/mailbox/{mailboxid}/messages/{limit}/{skip}", Method.GET);
            // The three values fill the path template in order, so mailbox 3 with limit 50 and
            // skip 100 requests breeze/mailbox/3/messages/50/100.
            request.AddUrlSegment("mailboxid", mailboxId.ToString());
            request.AddUrlSegment("limit", limit.ToString());
            request.AddUrlSegment("skip", skip.ToString());
            return GetResponse<List<MailboxMessage>>(request);
        }

        public bool MailboxUpdateMessages(List<MailboxMessage> messages)
        {
            var request = RestGateway.GetRequest("breeze/mailbox/updatemessages", Method.POST);
            // The whole list goes as one POST body, so all messages reach the server in a single
            // request.
            request.AddBody(messages);
            return GetResponse<bool>(request);
        }

        public EnquiryMailbox MailboxCreate(EnquiryMailbox mailbox) {
            // Mailbox create and update send the whole mailbox object as the body and return the
            // server's copy as deserialized from the reply.
            var request = RestGateway.GetRequest("breeze/mailbox", Method.POST);
            request.AddBody(mailbox);
            return GetResponse<EnquiryMailbox>(request);
        }

        public EnquiryMailbox MailboxUpdate(EnquiryMailbox mailbox) {
            var request = RestGateway.GetRequest("breeze/mailbox", Method.PUT);
            request.AddBody(mailbox);
            return GetResponse<EnquiryMailbox>(request);
        }

        public bool MailboxDelete(int id) {
            var request = RestGateway.GetRequest("breeze/mailbox", Method.DELETE);
            request.AddParameter("id", id);
            return GetResponse<bool>(request);
        }


        /// <summary>
        /// The SMTP server and queue calls repeat the mailbox pattern on breeze/smtpserver and
        /// breeze/queue, with the id sent as a request parameter instead of a path segment.
        /// </summary>
        public EnquirySmtpServer SmtpServerGet(int id)
        {
            var request = RestGateway.GetRequest("breeze/smtpserver", Method.GET);
            request.AddParameter("id", id);
            return GetResponse<EnquirySmtpServer>(request);
        }

        public List<EnquirySmtpServer> SmtpServerGetAll()
        {
            var request = RestGateway.GetRequest("breeze/smtpserver", Method.GET);
            return GetResponse<List<EnquirySmtpServer>>(request);
        }

        public EnquirySmtpServer SmtpServerCreate(EnquirySmtpServer smtpserver)
        {
            var request = RestGateway.GetRequest("breeze/smtpserver", Method.POST);
            request.AddBody(smtpserver);
            return GetResponse<EnquirySmtpServer>(request);
        }

        public EnquirySmtpServer SmtpServerUpdate(EnquirySmtpServer smtpserver)
        {
            var request = RestGateway.GetRequest("breeze/smtpserver", Method.PUT);
            request.AddBody(smtpserver);
            return GetResponse<EnquirySmtpServer>(request);
        }

        public bool SmtpServerDelete(int id)
        {
            var request = RestGateway.GetRequest("breeze/smtpserver", Method.DELETE);
            request.AddParameter("id", id);
            return GetResponse<bool>(request);
        }

        public EnquiryQueue QueueGet(int id)
        {
            var request = RestGateway.GetRequest("breeze/queue", Method.GET);
            request.AddParameter("id", id);
            return GetResponse<EnquiryQueue>(request);
        }

        public List<EnquiryQueue> QueueGetAll()
        {
            var request = RestGateway.GetRequest("breeze/queue", Method.GET);
            return GetResponse<List<EnquiryQueue>>(request);
        }

        public EnquiryQueue QueueCreate(EnquiryQueue queue)
        {
            var request = RestGateway.GetRequest("breeze/queue", Method.POST);
            request.AddBody(queue);
            return GetResponse<EnquiryQueue>(request);
        }

        public EnquiryQueue QueueUpdate(EnquiryQueue queue)
        {
            var request = RestGateway.GetRequest("breeze/queue", Method.PUT);
            // The path carries no id, so the queue to update is identified only by what the body
            // contains.
            request.AddBody(queue);
            return GetResponse<EnquiryQueue>(request);
        }

        public bool QueueDelete(int id)
        {
            var request = RestGateway.GetRequest("breeze/queue", Method.DELETE);
            request.AddParameter("id", id);
            return GetResponse<bool>(request);
        }
    }
}
