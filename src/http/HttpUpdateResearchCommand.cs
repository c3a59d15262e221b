/*
 * Sends all research progress for the update_research method. Execute adds a single Research field
 * whose value is a JSON object with two arrays. The Research array holds every
 * ResearchMutableModel from the repository, serialized by ResearchMutableModelSerializer. The
 * ResearchTroops array holds the ID, entity type and level of every unit type. Success and Failure
 * only log the outcome.
 */
using System.Collections.Generic;
using System.IO;
using jalnemex.core.pools;
using jalnemex.core.repositories;
using jalnemex.strategy.army;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.laboratory;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;

namespace jalnemex.strategy.http
{
    public class HttpUpdateResearchCommand : HttpBaseRequestCommand
    {
        [Inject]
        public ResearchSetModel ResearchSetModel
        {
            get;
            set;
        }
        [Inject]
        public ResearchService ResearchService
        {
            get;
            set;
        }
        [Inject]
        public IComponentRepository<UnitTypeData, EntityType> UnitTypeDatas
        {
            get;
            set;
        }
        [Inject]
        public IComponentRepository<ResearchMutableModel, ResearchType> ResearchMutableModels
        {
            get;
            set;
        }
        public override void Execute ()
        {
            method = "update_research";
            // The whole payload goes out as one string field rather than as separate form fields.
            AddField ("Research", SerializeResearch ());
            MakeRequest ();
        }
        public override void Failure(UnityWebRequest www)
        {
            Debug.LogWarning ("HttpFailure: HttpUpdateResearchCommand: " + www.error);
        }
        public override void Success(UnityWebRequest www)
        {
            Debug.LogWarning ("HttpSuccess: HttpUpdateResearchCommand: " + www.downloadHandler.text);
        }
        /// <summary>
        /// Example result:
        /// {"Research":[{...}],"ResearchTroops":[{"ID":...,"EntityType":3,"Level":2}]}. Empty
        /// repositories give empty arrays.
        /// </summary>
        private string SerializeResearch()
        {
            TextWriter textWriter = new StringWriter();
            JsonWriter writer = new JsonWriter(textWriter);

            writer.WriteObjectStart();
            writer.WritePropertyName("Research");
            SerializeResearch(writer);

            writer.WritePropertyName("ResearchTroops");
            SerializeResearchTroops(writer);
            writer.WriteObjectEnd();

            string result = textWriter.ToString();

            textWriter.Close();

            return result;
        }

        private void SerializeResearch(JsonWriter writer)
        {
            writer.WriteArrayStart();

            // The list is borrowed from a pool and must be freed after the loop.
            List<ResearchMutableModel> allModels = ListPool<ResearchMutableModel>.Allocate();
            ResearchMutableModels.GetValues(allModels);
            // One JsonData object is reused for every model and cleared after each write, so
            // fields from one model never leak into the next.
            JsonData model = new JsonData();
            foreach (ResearchMutableModel dataModel in allModels)
            {
                ResearchMutableModelSerializer.Default.Serialize(dataModel, model);
                JsonMapper.ToJson(model, writer);
                model.Clear();
            }

            ListPool<ResearchMutableModel>.Free(ref allModels);
            writer.WriteArrayEnd();
        }

        private void SerializeResearchTroops(JsonWriter writer)
        {
            writer.WriteArrayStart();

            foreach (var unitTypeData in UnitTypeDatas.Items())
            {
                writer.WriteObjectStart();
                writer.WritePropertyName("ID");
                writer.Write(unitTypeData.ID);
                writer.WritePropertyName("EntityType");
                // The entity type is written as its integer value, not its name.
                writer.Write((int)unitTypeData.EntityType);
                writer.WritePropertyName("Level");
                writer.Write(unitTypeData.Level);
                writer.WriteObjectEnd();
            }

            writer.WriteArrayEnd();
        }
    }
}
